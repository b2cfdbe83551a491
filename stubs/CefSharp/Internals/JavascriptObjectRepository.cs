// Stands in for CefSharp's repository of .NET objects bound into pages; no page script can reach them here.
using System.Collections.Generic;

namespace CefSharp.Internals
{
    public class JavascriptObjectRepository
    {
        private readonly Dictionary<string, object> _objects = new Dictionary<string, object>();

        public void Register(string name, object value, bool isAsync)
        {
            _objects[name] = value;
        }
    }
}
