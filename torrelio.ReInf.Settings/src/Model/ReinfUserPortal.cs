/*
 * Shapes a user sent as JSON to the user web API: credentials plus the owner identifiers, stored
 * as OwnerCnpj, that the user may access.
 */
using System.Collections.Generic;

namespace torrelio.ReInf.Settings.Model
{
    public class ReinfUserPortal
	{
        public int Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public List<OwnerPermission> OwnerPermissions { get; set; }
    }

    public class OwnerPermission
    {
        public string OwnerCnpj { get; set; }
    }
}
