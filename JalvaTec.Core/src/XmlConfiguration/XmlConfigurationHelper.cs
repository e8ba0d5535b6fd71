/*
 * Detects concurrent edits and merges pending changes between two models: a saved model and a
 * model holding pending changes. CompareModels checks each dirty pending object against its saved
 * counterpart by Id and version and appends conflicts to the caller's list. ApplyChangesInModel
 * copies deletes, inserts and updates into the saved model while the saved list suspends its dirty
 * tracking.
 */
using System;
using System.Collections.Generic;


namespace JalvaTec.Core.XmlConfiguration
{
    public class ChangeIncident
    {
        public BaseXmlObject ActualSavedObject;
        public BaseXmlObject ToSaveObject;
        public ChangeIncidentEnum IncidentType;
    }

    public enum ChangeIncidentEnum
    {
        ChangedAndDeleted,
        Changed,
        DeletedAndChanged
    }

    public class XmlConfigurationHelper
	{
        public static void CompareModels(BaseXmlModel savedModel, BaseXmlModel toSaveModel, List<ChangeIncident> incidents)
        {
            ChangeIncident ci = null;
            foreach (BaseXmlObject newBxo in toSaveModel.AllObjects.DirtyObjects)
            {
                BaseXmlObject actualBxo = savedModel.AllObjects.FindObject(newBxo.Id);
  
                if(newBxo.IsDeleted)
                {
                    if (actualBxo != null)
                    {
                        // A delete conflicts when the saved copy's version is at least the pending
                        // one. For example, saved 4 against pending 4 is reported, while pending 5
                        // passes. A pending delete whose object is already gone from the saved
                        // model raises nothing.
                        if (actualBxo.Version >= newBxo.Version)
                        {
                            ci = new ChangeIncident();
                            ci.ActualSavedObject = actualBxo;
                            ci.ToSaveObject = newBxo;
                            ci.IncidentType = ChangeIncidentEnum.ChangedAndDeleted;
                            incidents.Add(ci);
                        }
                    }
                }
                else if (newBxo.IsUpdated && !newBxo.IsInserted)
                {
                    ci = null;

                    // The object was removed from the saved model while it was being edited, so
                    // ActualSavedObject is null in this incident.
                    if (actualBxo == null)
                    {
                            
                        ci = new ChangeIncident();
                        ci.ActualSavedObject = actualBxo;
                        ci.ToSaveObject = newBxo;
                        ci.IncidentType = ChangeIncidentEnum.DeletedAndChanged;
                    }
                    else if (actualBxo.Version >= newBxo.Version)
                    {
                        ci = new ChangeIncident();
                        ci.ActualSavedObject = actualBxo;
                        ci.ToSaveObject = newBxo;
                        ci.IncidentType = ChangeIncidentEnum.Changed;
                    }

                    
                    
                    if(ci != null)
                        incidents.Add(ci);
                }
            }
        }

                    

		public static void ApplyChangesInModel(BaseXmlModel savedModel, BaseXmlModel toSaveModel)
		{
			// Suspends dirty tracking on the saved list so the merge itself is not recorded as new
			// pending changes. The finally block resumes tracking even if a step throws.
			savedModel.AllObjects.BeginUpdate();
			
			try
			{
   				foreach (BaseXmlObject newBxo in toSaveModel.AllObjects.DirtyObjects)
				{
					// Deleted wins over inserted, and inserted over updated, when an object
					// carries several flags.
					if(newBxo.IsDeleted)
					{
						savedModel.AllObjects.Remove(newBxo);
					}
					else if (newBxo.IsInserted)
					{
						savedModel.AllObjects.Add(newBxo);
					}
					else if (newBxo.IsUpdated)
					{
						BaseXmlObject actualBxo = savedModel.AllObjects.FindObject(newBxo.Id);
						
						if(actualBxo != null)
						{
							savedModel.AllObjects.Remove(actualBxo);
							// The saved copy is replaced by the pending one with the next version:
							// saved 4 gives 5.
							newBxo.Version = actualBxo.Version + 1;
						}
						savedModel.AllObjects.Add(newBxo);
					}
				}
			}
			finally
			{
				savedModel.AllObjects.EndUpdate();
			}
		}
    }
}
