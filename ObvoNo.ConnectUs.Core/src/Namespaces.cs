// Namespaces that files of this assembly name in a using directive and that hold no type.
namespace ObvoNo.ConnectUs.Core.Helper.Connection { }
namespace ObvoNo.ConnectUs.Core.Helper.Generic { }
namespace ObvoNo.ConnectUs.Core.Helper.Parent { }
namespace ObvoNo.ConnectUs.Core.Helper.Trans { }
namespace ObvoNo.ConnectUs.Core.Interface.DAO.Parent.Email { }
namespace ObvoNo.ConnectUs.Core.Interface.DAO.Parent.GeneralData { }
namespace ObvoNo.ConnectUs.Core.Interface.DAO.Parent.History { }
namespace ObvoNo.ConnectUs.Core.Interface.Service { }
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.Flags_and_Enums { }
