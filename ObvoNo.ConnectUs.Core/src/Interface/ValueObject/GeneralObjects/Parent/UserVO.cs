/*
 * A user account with name, password, email, type, creation date and an optional expiration date;
 * a new user gets the OnlyRead type.
 */
using System;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public class UserVO
    {
        public int Id;

        public string UserName;

        public string Password;

        public string Email;

        public TypeUserEnum TypeUser;

        /// <summary>
        /// Nullable, so a user can have no expiration date.
        /// </summary>
        public DateTime? ExpirationDate;

        public DateTime CreatedDate;

        /// <summary>
        /// Default User
        /// </summary>
        public UserVO()
        {
            TypeUser = TypeUserEnum.OnlyRead;
        }
    }
}
