/*
 * Component that edits the running flow configuration and writes the result to
 * MicroFlowConfig.xml. Execute reads a list of edits from the component data and fills their
 * placeholders from the bag parameters. It then serializes the current configuration to an XML
 * string and passes it through each edit in list order, and every edit returns the XML that the
 * next one works on. Owners are inserted by cloning an existing one, updated through a partial
 * name match, or deleted through an XPath to a name, and single values are set by XPath. Any
 * exception stops the run before saving and is recorded on the bag.
 */
using torrelio.MicroFlow.Component.EditMicroFlowConfig.Model;
using torrelio.MicroFlow.Core.Manager;
using torrelio.MicroFlow.Model.Config;
using torrelio.MicroFlow.Model.Exception;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Util;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;


namespace torrelio.MicroFlow.Component.EditMicroFlowConfig
{
    public class Process : IComponent
    {
        [ExcludeFromCodeCoverage]
        public string GetComponentName() => "EDITMICROFLOWCONFIG";

        [ExcludeFromCodeCoverage]
        public string GetComponentSample()
            =>  @"<EditMicroFlowConfigVO>
	                    <EditMicroFlowConfigInfos>
		                    <EditMicroFlowConfigInfo>
			                    <!-- PARA CASO DE INSERIR NOVO OWNER-->
			                    <Action>INSERTOWNER</Action>
			                    <OwnerId>Informar o OwnerID do Owner que será clonado</OwnerId>
			                    <OwnerName>Informar o novo nome do Owner</OwnerName>
			                    <ScheduleTimer>Informar o timer que o Owner irá conter</ScheduleTimer>
			                    <ConfigParameterInfos>
				                    <ConfigParameterInfo>
					                    <Name>Nome do Parametro</Name>
					                    <Value>Valor do Parametro</Value>
				                    </ConfigParameterInfo>
			                    </ConfigParameterInfos>
			                    <!-- PARA CASO DE EDITAR OWNER-->
			                    <Action>UPDATEOWNER</Action>
			                    <OwnerName>Informar o novo nome do Owner</OwnerName>
			                    <OwnerNameToSearch>Informar um conteudo que o Owner contenha no OwnerName para poder localiza-lo para edição</OwnerNameToSearch>
			                    <ConfigParameterInfos>
				                    <ConfigParameterInfo>
					                    <Name>Nome do Parametro</Name>
					                    <Value>Valor do Parametro</Value>
				                    </ConfigParameterInfo>
			                    </ConfigParameterInfos>
			                    <!-- PARA CASO DE EXCLUIR OWNER-->
			                    <Action>DELETEOWNER</Action>
			                    <XpathOwnerNameToSearch>Informar o Xpath do Name do Owner. Exemplo: //Owner[@Id='1']/@Name</XpathOwnerNameToSearch>
		                    </EditMicroFlowConfigInfo>
	                    </EditMicroFlowConfigInfos>
                    </EditMicroFlowConfigVO>
                    ";

        /// <summary>
        /// The save follows the loop, so nothing is written unless every edit succeeds. On success
        /// the input document is passed through unchanged as the output.
        /// </summary>
        public void Execute(ComponentBag bag)
        {
            try
            {
                var config = XmlHelper.XmlDeserialize<EditMicroFlowConfigVO>(bag.ComponentConfig.ComponentData.ToString());
                // The live configuration is serialized so that all edits work on text, and
                // ApplicationManager.Config is not assigned here.
                var microFlowConfig = XmlHelper.XmlSerialize(ApplicationManager.Config);

                // Placeholders must be filled before the loop, because the edit methods use the
                // fields exactly as they stand.
                PrepareBagParameters(bag, config);

                foreach (EditMicroFlowConfigInfo editMicroFlowConfigInfo in config.EditMicroFlowConfigInfos)
                {
                    // An Action value outside the four cases leaves the XML unchanged.
                    switch (editMicroFlowConfigInfo.Action)
                    {
                        case ActionTypeEnum.InsertOwner:
                            microFlowConfig = InsertNewOwner(editMicroFlowConfigInfo, microFlowConfig);
                            break;
                        case ActionTypeEnum.UpdateOwner:
                            microFlowConfig = UpdateOwner(editMicroFlowConfigInfo, microFlowConfig);
                            break;
                        case ActionTypeEnum.DeleteOwner:
                            microFlowConfig = DeleteOwner(editMicroFlowConfigInfo, microFlowConfig);
                            break;
                        case ActionTypeEnum.EditValue:
                            microFlowConfig = EditValue(editMicroFlowConfigInfo, microFlowConfig);
                            break;
                    }
                }

                // The serialized XML is saved as is, so markup characters in values stay
                // escaped.
                FileHelper.SaveConfiguration("MicroFlowConfig.xml", microFlowConfig);


                bag.OutputProcess = new torrelio.MicroFlow.Model.Database.MicroFlowProcess();
                bag.OutputProcess.Document = bag.InputProcess.Document;
            }
            catch (Exception ex)
            {
                // Failures from any step, such as a missing owner or an unknown parameter name,
                // end up here and leave the saved file untouched.
                bag.HasErrors = true;
                bag.Exception = ex;
            }
        }

        /// <summary>
        /// Replaces each {Name} in the edit fields with the matching bag parameter value, one
        /// parameter at a time. For example, OwnerName "Client {Code}" with a parameter Code = 42
        /// becomes "Client 42". OwnerId and ScheduleTimer are left as written, and text inserted by
        /// one parameter can itself be replaced by a later parameter.
        /// </summary>
        private void PrepareBagParameters(ComponentBag bag, EditMicroFlowConfigVO config)
        {
            foreach (EditMicroFlowConfigInfo editMicroFlowConfigInfo in config.EditMicroFlowConfigInfos)
            {
                foreach (BagParameter bagParameter in bag.Parameters)
                {
                    if (editMicroFlowConfigInfo.OwnerName != null)
                    {
                        editMicroFlowConfigInfo.OwnerName = editMicroFlowConfigInfo.OwnerName.Replace("{" + bagParameter.Name + "}", bagParameter.Value);
                    }

                    if (editMicroFlowConfigInfo.OwnerNameToSearch != null)
                    {
                        editMicroFlowConfigInfo.OwnerNameToSearch = editMicroFlowConfigInfo.OwnerNameToSearch.Replace("{" + bagParameter.Name + "}", bagParameter.Value);
                    }


                    if (editMicroFlowConfigInfo.XpathOwnerNameToSearch != null)
                    {
                        editMicroFlowConfigInfo.XpathOwnerNameToSearch = editMicroFlowConfigInfo.XpathOwnerNameToSearch.Replace("{" + bagParameter.Name + "}", bagParameter.Value);
                    }

                    if (editMicroFlowConfigInfo.ConfigParameterInfos.Count > 0)
                    {
                        editMicroFlowConfigInfo.ConfigParameterInfos.ForEach(x => x.Value = x.Value.Replace("{" + bagParameter.Name + "}", bagParameter.Value));
                    }

                    if (editMicroFlowConfigInfo.XpathToSearch != null)
                    {
                        editMicroFlowConfigInfo.XpathToSearch = editMicroFlowConfigInfo.XpathToSearch.Replace("{" + bagParameter.Name + "}", bagParameter.Value);
                    }

                    if (editMicroFlowConfigInfo.NewValue != null)
                    {
                        editMicroFlowConfigInfo.NewValue = editMicroFlowConfigInfo.NewValue.Replace("{" + bagParameter.Name + "}", bagParameter.Value);
                    }
                }
            }
        }

        public string InsertNewOwner(EditMicroFlowConfigInfo editMicroFlowConfigInfo, string microFlowConfig)
        {
            // The Id is quoted as a string literal, so OwnerId 7 gives //Owner[@Id='7'].
            string xPathOwnerToClone = $"//Owner[@Id={ToXPathLiteral(editMicroFlowConfigInfo.OwnerId)}]";
            // The cloned owner's full XML is read and deserialized into a new object, so the
            // changes below affect only that object.
            Owner newOwner = XmlHelper.XmlDeserialize<Owner>(XmlHelper.GetValueByXPathComplete(microFlowConfig, xPathOwnerToClone, true, "OuterXml"));
            string xPathMicroFlowConfig = "/MicroFlowConfig";

            foreach (ConfigParameterInfo configParameter in editMicroFlowConfigInfo.ConfigParameterInfos)
            {
                // Only parameters that already exist on the cloned owner can be set. An unknown
                // name makes Find return null, and the assignment then throws.
                newOwner.ConfigParameters.Find(x => x.Name == configParameter.Name).Value = configParameter.Value;
            }

            // The new Id is the highest owner Id plus one. For example, owners with Ids 1, 5
            // and 3 give the clone Id 6.
            newOwner.Id = XmlHelper.XmlDeserialize<MicroFlowConfig>(microFlowConfig).Owners.Max(x => x.Id) + 1;
            newOwner.Name = editMicroFlowConfigInfo.OwnerName;
            // Every workflow of the clone gets the same timer. A null ScheduleTimer gives 0, and
            // non-numeric text throws.
            newOwner.WorkFlows.ForEach(x => x.ScheduleTimer = Convert.ToInt32(editMicroFlowConfigInfo.ScheduleTimer));

            // The serialized clone is added as a new node under the root element, after the
            // existing owners are left in place.
            return XmlHelper.CreateNodeByXpath(microFlowConfig, xPathMicroFlowConfig, XmlHelper.XmlSerialize(newOwner), true);
        }

        private string UpdateOwner(EditMicroFlowConfigInfo editMicroFlowConfigInfo, string microFlowConfig)
        {
            // Matches owners whose Name contains the search text, not only owners with that exact
            // name.
            string xPathOwnerToUpdate = $"//Owner[contains(@Name, {ToXPathLiteral(editMicroFlowConfigInfo.OwnerNameToSearch)})]";
            Owner ownerToUpdate = XmlHelper.XmlDeserialize<Owner>(XmlHelper.GetValueByXPathComplete(microFlowConfig, xPathOwnerToUpdate, true, "OuterXml"));

            foreach (ConfigParameterInfo configParameter in editMicroFlowConfigInfo.ConfigParameterInfos)
            {
                // As in InsertNewOwner, each parameter name must already exist on the owner, or
                // the assignment throws.
                ownerToUpdate.ConfigParameters.Find(x => x.Name == configParameter.Name).Value = configParameter.Value;
            }

            MicroFlowConfig newMicroFlowConfig = XmlHelper.XmlDeserialize<MicroFlowConfig>(microFlowConfig);
            // The index is looked up by the old name before the next line overwrites it. The first
            // owner with exactly that name is the one replaced.
            int indexOwnerToUpdate = newMicroFlowConfig.Owners.FindIndex(x => x.Name.Equals(ownerToUpdate.Name));
            ownerToUpdate.Name = editMicroFlowConfigInfo.OwnerName;
            // Replacing at the same index keeps the owner's position.
            newMicroFlowConfig.Owners.RemoveAt(indexOwnerToUpdate);
            newMicroFlowConfig.Owners.Insert(indexOwnerToUpdate, ownerToUpdate);

            return XmlHelper.XmlSerialize(newMicroFlowConfig);
        }

        private string DeleteOwner(EditMicroFlowConfigInfo editMicroFlowConfigInfo, string microFlowConfig)
        {
            MicroFlowConfig newMicroFlowConfig = XmlHelper.XmlDeserialize<MicroFlowConfig>(microFlowConfig);
            // The XPath must select a value such as a Name attribute, and that text is compared by
            // exact match against owner names.
            string Ownername = XmlHelper.GetValueByXPathComplete(microFlowConfig, editMicroFlowConfigInfo.XpathOwnerNameToSearch, true, "Value");
            int indexOwnerToRemove = newMicroFlowConfig.Owners.FindIndex(x => x.Name.Equals(Ownername));
            // Only the first owner with that name is removed. If none matches, FindIndex gives -1
            // and RemoveAt throws.
            newMicroFlowConfig.Owners.RemoveAt(indexOwnerToRemove);

            return XmlHelper.XmlSerialize(newMicroFlowConfig);
        }

        private string EditValue(EditMicroFlowConfigInfo editMicroFlowConfigInfo, string microFlowConfig)
        {
            // The XPath and new value are used as given after placeholder filling, with no
            // quoting.
            return XmlHelper.SetValueByXpath(microFlowConfig, editMicroFlowConfigInfo.XpathToSearch,editMicroFlowConfigInfo.NewValue, true);
        }

        /// <summary>
        /// Builds an XPath string literal for any text. Text without a single quote is wrapped in
        /// single quotes, and text without a double quote is wrapped in double quotes. Text with
        /// both is split at each single quote and joined with concat, so a'b"c gives concat('a',
        /// "'", 'b"c'). Null becomes ''.
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (value == null)
                value = string.Empty;
            if (!value.Contains("'"))
                return "'" + value + "'";
            if (!value.Contains("\""))
                return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "', \"'\", '") + "')";
        }

    }
}
