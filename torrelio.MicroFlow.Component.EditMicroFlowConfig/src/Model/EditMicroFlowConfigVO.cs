/*
 * Root object of a component's XML data, holding the edits that are applied one after another in
 * list order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;


namespace torrelio.MicroFlow.Component.EditMicroFlowConfig.Model
{
    public class EditMicroFlowConfigVO
    {
 
        [XmlArray]
        public List<EditMicroFlowConfigInfo> EditMicroFlowConfigInfos = new List<EditMicroFlowConfigInfo>();
    }
}
