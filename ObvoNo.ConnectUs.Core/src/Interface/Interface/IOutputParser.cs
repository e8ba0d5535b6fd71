/*
 * Output-side parser: Execute takes a mapper and data types, plus an optional data access object,
 * target file name and context dictionary (all null by default), and returns an output context;
 * instances are disposable.
 */
using System;
using System.Collections.Generic;
using ObvoNo.ConnectUs.Core.DAO.Implementation.Parent.GeneralData;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.Interface
{
    public interface IOutputParser : ILayoutParser, IDisposable
    {
        OutputContextParserVO Execute(MapperVO mapper, DataTypeVO[] dataTypes, DataDAOImpl dataDAOImpl = null, string targetFileName = null, Dictionary<string, object> context = null);

    }
}
