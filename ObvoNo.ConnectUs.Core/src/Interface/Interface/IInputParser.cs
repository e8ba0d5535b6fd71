/*
 * Input-side parser: Execute takes a mapper and data types, plus an optional data access object
 * and document that default to null, and returns an input context.
 */
using System;
using ObvoNo.ConnectUs.Core.DAO.Implementation.Parent.GeneralData;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.Interface
{
    public interface IInputParser : ILayoutParser, IDisposable
    {
        InputContextParserVO Execute(MapperVO mapper, DataTypeVO[] dataTypes, DataDAOImpl dataDAOImpl = null, string document = null);
    }
}
