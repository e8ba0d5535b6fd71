/*
 * Declares the storage operations on owners and a read of the user list that implementations must
 * provide.
 */
using torrelio.MicroFlow.Model.Config;
using torrelio.ReInf.Settings.Utility;
using System.Collections.Generic;

namespace torrelio.ReInf.Settings.Model
{
    public interface IDatabase
    {
        void InsertOwner(Owner owner);

        void DeleteUnusedOwners(List<Owner> owners);

        List<ReinfUserVO> GetUsers();
    }
}
