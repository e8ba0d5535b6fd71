/*
 * Lightweight mapper description with its identifier, name, description, source layout and target
 * layout.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.API
{
    public class MapperBasicVO
    {
        public string IdentifierGuid;
        public string Name;
        public string Description;
        public LayoutBasicVO SourceLayout;
        public LayoutBasicVO TargetLayout;
    }
}
