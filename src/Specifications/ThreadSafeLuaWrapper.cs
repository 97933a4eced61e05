/*
 * Holds one shared Lua interpreter behind a lock. The interpreter is created on first use, and
 * every script run or number read takes the same lock.
 */
using NLua;

namespace NationalInstruments.Semiconductor.Specifications
{
    class ThreadSafeLuaWrapper 
    {
        private ThreadSafeLuaWrapper() {}
        
        private static readonly ThreadSafeLuaWrapper _singleton = new ThreadSafeLuaWrapper();

        public static ThreadSafeLuaWrapper Singleton
        {
            get { return _singleton; }
        }

        Lua _lua;

        private Lua LuaInternal
        {
            get
            {
                lock (this)
                {
                    if (_lua == null)
                    {
                        _lua = new Lua();
                        // This runs once, before any caller's chunk, and sets the listed globals
                        // to nil for all later chunks.
                        _lua.DoString(
                            "luanet = nil; import = nil; os = nil; io = nil; package = nil; require = nil; " +
                            "dofile = nil; loadfile = nil; load = nil; loadstring = nil; debug = nil",
                            "init");
                    }
                    return _lua;
                }
            }
        }

        public void DoString(string value)
        {
            lock (this)
            {
                // C# locks can be re-entered by the same thread, so taking the lock again inside
                // LuaInternal does not deadlock.
                LuaInternal.DoString(value, "chunk");
            }
        }

        public double GetNumber(string fullPath)
        {
            lock (this)
            {
                return LuaInternal.GetNumber(fullPath);
            }
        }
    }
}
