/*
 * Carries a user row read from TBUSERS, with the owners linked to that user, plus an active flag
 * and a pending action hidden from property grids. UserId, Password and Owners are public fields,
 * so data binding and property grids do not show them.
 */
using torrelio.MicroFlow.Model.Config;
using System.Collections.Generic;
using System.ComponentModel;

namespace torrelio.ReInf.Settings.Model
{
	public class ReinfUserVO
    {
        public int UserId;
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password;
        public List<Owner> Owners;
        [Browsable(false)]
        public bool IsActive { get; set; }

        [Browsable(false)]
        public UserActionType ActionType { get; set; }

        /// <summary>
        /// Only ActionType gets a starting value, DEFAULT; Owners stays null until a database
        /// reader assigns it.
        /// </summary>
        public ReinfUserVO()
        {
            ActionType = UserActionType.DEFAULT;
        }
    }
}
