using System;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent
{
    /// <summary>
    /// Stores a user record with credentials, a type and an optional expiration; TypeUser starts at
    /// OnlyRead, so any other type must be set explicitly.
    /// </summary>
    public class UserVO
    {
        public int Id;
        public string UserName;
        public string Password;
        public string Email;
        public TypeUserEnum TypeUser;
        public DateTime? ExpirationDate;
        public DateTime CreatedDate;

        public UserVO()
        {
            TypeUser = TypeUserEnum.OnlyRead;
        }
    }
}
