// Stand-in for Saxon.Api, the .NET edition of Saxon (not served by any registry here). Each
// transform is handed to Saxon-HE for Java (Debian's libsaxonhe-java; the jar path can be set
// with the environment variable SAXON_JAR), with the stylesheet and the input as temporary copies.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;

namespace Saxon.Api
{
	public class Processor
	{
		public XsltCompiler NewXsltCompiler() => new XsltCompiler();
	}

	public class XsltCompiler
	{
		public XsltExecutable Compile(Stream stylesheet)
		{
			var copy = new MemoryStream();
			stylesheet.CopyTo(copy);
			return new XsltExecutable(copy.ToArray());
		}
	}

	public class XsltExecutable
	{
		private readonly byte[] stylesheet;

		internal XsltExecutable(byte[] stylesheet)
		{
			this.stylesheet = stylesheet;
		}

		public XsltTransformer Load() => new XsltTransformer(stylesheet);
	}

	public class QName
	{
		internal readonly string name;

		public QName(string name)
		{
			this.name = name;
		}
	}

	public class XdmAtomicValue
	{
		internal readonly string value;

		public XdmAtomicValue(string value)
		{
			this.value = value;
		}
	}

	public class DomDestination
	{
		public XmlDocument XmlDocument { get; } = new XmlDocument();

		public void Close()
		{
		}
	}

	public class XsltTransformer
	{
		private readonly byte[] stylesheet;
		private byte[] input;
		private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

		internal XsltTransformer(byte[] stylesheet)
		{
			this.stylesheet = stylesheet;
		}

		/// <summary>
		/// The baseUri argument is ignored in this stub, unlike Saxon, which takes it as the base
		/// URI of the source document; here the input is only read into memory.
		/// </summary>
		public void SetInputStream(Stream input, Uri baseUri)
		{
			var copy = new MemoryStream();
			input.CopyTo(copy);
			this.input = copy.ToArray();
		}

		public void SetParameter(QName name, XdmAtomicValue value) => parameters[name.name] = value.value;

		public void Run(DomDestination destination)
		{
			string xsl = Path.GetTempFileName(), source = Path.GetTempFileName(), result = Path.GetTempFileName();
			try
			{
				File.WriteAllBytes(xsl, stylesheet);
				File.WriteAllBytes(source, input);
				File.Delete(result);
				var arguments = new[] { "-cp", Environment.GetEnvironmentVariable("SAXON_JAR") ?? "/usr/share/java/Saxon-HE.jar", "net.sf.saxon.Transform", "-s:" + source, "-xsl:" + xsl, "-o:" + result }
					.Concat(parameters.Select(p => p.Key + "=" + p.Value));
				var start = new ProcessStartInfo("java", string.Join(" ", arguments.Select(a => "\"" + a.Replace("\"", "\\\"") + "\"")))
				{
					UseShellExecute = false,
					RedirectStandardError = true
				};
				using (var java = Process.Start(start))
				{
					var errors = java.StandardError.ReadToEnd();
					java.WaitForExit();
					if (java.ExitCode != 0)
						throw new Exception(errors);
				}
				if (File.Exists(result) && new FileInfo(result).Length > 0)
					destination.XmlDocument.Load(result);
			}
			finally
			{
				new[] { xsl, source, result }.Where(File.Exists).ToList().ForEach(File.Delete);
			}
		}

		public void Reset()
		{
			input = null;
			parameters.Clear();
		}
	}
}
