// Stands in for DevExpress.Utils (DevExpress.Utils.dll): DefaultBoolean, SvgImage (the SVG bytes, shown as no
// picture), BehaviorManager (holds no behaviors), and the LookAndFeel namespace the forms import.
using System.ComponentModel;
using System.IO;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}

namespace DevExpress.Utils.Svg
{
    public class SvgImage
    {
        // Built by the resource reader from the embedded .svg file.
        public SvgImage(Stream stream)
        {
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                Data = copy.ToArray();
            }
        }

        public byte[] Data { get; private set; }
    }
}

namespace DevExpress.Utils.Behaviors
{
    public class BehaviorManager : Component, ISupportInitialize
    {
        public BehaviorManager(IContainer container)
        {
            container.Add(this);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.LookAndFeel
{
    // The forms import this namespace; the look and feel is the plain WinForms one.
    public class UserLookAndFeel
    {
    }
}
