using System;

namespace torrelio.ReInf.Settings.Model
{
    /// <summary>
    /// this Enum object represent the actions for the user view
    /// </summary>
    public enum UserActionType
    {
        NEW_USER,
        UPDATE_USER,
        DEFAULT
    }
}
