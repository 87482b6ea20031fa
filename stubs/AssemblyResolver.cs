// Stand-in for Studio.AssemblyResolver, which loads the Trados Studio assemblies from the
// folder where Studio is installed. Here StudioPath is the folder of this assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Studio.AssemblyResolver.PathResolver;

namespace Studio.AssemblyResolver.PathResolver
{
	public interface IPathResolver
	{
		string Resolve();
	}
}

namespace Studio.AssemblyResolver
{
	public static class AssemblyResolver
	{
		private static readonly List<IPathResolver> resolvers = new List<IPathResolver>();

		public static string StudioPath => Path.GetDirectoryName(typeof(AssemblyResolver).Assembly.Location);

		public static void Resolve()
		{
			AppDomain.CurrentDomain.AssemblyResolve -= Load;
			AppDomain.CurrentDomain.AssemblyResolve += Load;
		}

		public static void WithPathResolver(IEnumerable<IPathResolver> pathResolvers) => resolvers.AddRange(pathResolvers);

		private static Assembly Load(object sender, ResolveEventArgs args)
		{
			var name = new AssemblyName(args.Name).Name + ".dll";
			var path = new[] { StudioPath }.Concat(resolvers.Select(r => r.Resolve())).Select(folder => Path.Combine(folder, name)).FirstOrDefault(File.Exists);
			return path == null ? null : Assembly.LoadFrom(path);
		}
	}
}
