/*
 * A label and value pair whose ToString returns the label.
 */
namespace ObvoNo.MapControl.Interface.Model.General.Others
{
    public class ControlItemVO
    {
        public string Text;
        public object Value;

        public override string ToString()
        {
            return Text;
        }
    }
}
