// Stands in for DevExpress.XtraEditors.DXErrorProvider (DevExpress.XtraEditors.dll): a validation provider that
// keeps a rule per editor; a ConditionValidationRule whose condition is not set accepts any value.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ValidationMode
    {
        Manual,
        Auto
    }

    public class ValidationRuleBase
    {
        public string ErrorText { get; set; }
    }

    public class ConditionValidationRule : ValidationRuleBase
    {
    }

    public class DXValidationProvider : Component, ISupportInitialize
    {
        private readonly Dictionary<Control, ValidationRuleBase> _rules = new Dictionary<Control, ValidationRuleBase>();

        public DXValidationProvider(IContainer container)
        {
            container.Add(this);
        }

        public ValidationMode ValidationMode { get; set; }

        public void SetValidationRule(Control control, ValidationRuleBase rule)
        {
            _rules[control] = rule;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
