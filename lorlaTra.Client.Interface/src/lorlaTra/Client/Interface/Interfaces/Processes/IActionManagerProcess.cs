/*
 * Action contract whose single Process method takes one untyped data object.
 */
using System;

namespace lorlaTra.Client.Interface.Interfaces.Processes
{
    public interface IActionManagerProcess
    {
        void Process(Object data);
    }
}
