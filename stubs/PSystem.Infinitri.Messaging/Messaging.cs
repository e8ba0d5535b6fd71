// Stand-in for PSystem.Infinitri.Messaging, the client of the Infinitri remote mapper cache server (not served,
// and no such server runs here). Loading the cache reports the server as unreachable, so no Infinitri mapper
// (MapperType 0) is ever handed out; Map4Connect mappers (MapperType 1) do that work here.
using System;
using System.Collections.Generic;
using System.Data;
using PSystem.Infinitri.Messaging.Mapping;
using PSystem.Infinitri.Messaging.Parse;

namespace PSystem.Infinitri.Messaging
{
    public class ResultItem
    {
        public string Description { get; set; }
        public string Name { get; set; }
    }

    public class Result
    {
        private readonly List<ResultItem> _errors = new List<ResultItem>();

        public bool HasError()
        {
            return _errors.Count > 0;
        }

        public List<ResultItem> GetErrors()
        {
            return _errors;
        }
    }
}

namespace PSystem.Infinitri.Messaging.Parse
{
    public class Element
    {
        public string Value { get; set; }
    }

    public class Parser
    {
        public Result Parse(string document) { throw new NotSupportedException("Infinitri parsers are not available."); }
        public Result Parse(DataSet dataSet) { throw new NotSupportedException("Infinitri parsers are not available."); }
        public Element GetSingleElementByName(string name) { throw new NotSupportedException("Infinitri parsers are not available."); }
    }
}

namespace PSystem.Infinitri.Messaging.Mapping
{
    public class Layout
    {
        public Parser Parser() { throw new NotSupportedException("Infinitri layouts are not available."); }
    }

    public class TargetParser
    {
        public Result Build() { throw new NotSupportedException("Infinitri parsers are not available."); }
        public string SourceString() { throw new NotSupportedException("Infinitri parsers are not available."); }
    }

    public class Mapper
    {
        public string InfinitriName { get; set; }
        public string Name { get; set; }
        public Layout Source { get; set; }
        public TargetParser TargetParser { get; set; }
        public Result Maps(Parser parser) { throw new NotSupportedException("Infinitri mappers are not available."); }
        public Result Maps(DataSet dataSet) { throw new NotSupportedException("Infinitri mappers are not available."); }
    }
}

namespace PSystem.Infinitri.Messaging.Util
{
    public class MessagingRemoteCache
    {
        private static readonly MessagingRemoteCache _instance = new MessagingRemoteCache();
        private string _server;

        public static MessagingRemoteCache GetInstance()
        {
            return _instance;
        }

        public void Initialize(string host)
        {
            _server = host;
        }

        public void Initialize(string host, int port)
        {
            _server = host + ":" + port;
        }

        public void Load()
        {
            throw new InvalidOperationException(string.Format("The Infinitri remote mapper cache '{0}' is not reachable (stand-in).", _server));
        }

        public List<Mapper> GetMappers()
        {
            return new List<Mapper>();
        }
    }
}
