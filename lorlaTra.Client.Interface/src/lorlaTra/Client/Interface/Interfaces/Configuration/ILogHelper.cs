/*
 * Logging contract with Info, Debug and Error levels. Only Error also takes a LogTypeEnum
 * category. Each level has a plain form and a form that takes params format data.
 */
using lorlaTra.Client.Interface.Model.Logger;
using System;

namespace lorlaTra.Client.Interface.Interfaces.Configuration
{
    public interface ILogHelper
    {
        void Info(String message, params Object[] paramsData);
        void Debug(String message, params Object[] paramsData);
        void Error(LogTypeEnum logType, String message, params Object[] paramsData);
        void Info(String message);
        void Debug(String message);
        void Error(LogTypeEnum logType, String message);
    }
}
