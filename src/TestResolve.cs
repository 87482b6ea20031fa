/*
 * Path resolver for the assembly resolver that returns the folder given at construction,
 * unchanged, on every call.
 */
namespace Trados_Sneaker
{
    public class TestResolve : Studio.AssemblyResolver.PathResolver.IPathResolver
    {
        private string StudioPath { get; }

        public TestResolve(string path)
        {
            this.StudioPath = path;
        }

        public string Resolve()
        {
            return this.StudioPath;
        }
    }
} 
