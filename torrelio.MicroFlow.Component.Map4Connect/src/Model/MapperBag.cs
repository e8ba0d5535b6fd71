/*
 * Carries the state of one mapper run between Execute and ExecuteMappingDocument: the input
 * document, the result text, an error flag, the collected transformation messages and an exception
 * slot.
 */
using System;

using System.Collections.Generic;



using torrelio.MicroFlow.Logging;



namespace torrelio.MicroFlow.Component.Map4Connect.Model

{
    public class MapperBag

    {

        public string Document;

        public string Result;

        public bool HasErrors;

        public Exception Exception;

        public List<string> Messages = new List<string>();

        public LogHelper LogHelper;

    }

}
