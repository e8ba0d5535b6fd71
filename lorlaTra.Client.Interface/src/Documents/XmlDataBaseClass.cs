/*
 * Gives every derived type a reflection-based deep Clone. Clone creates a fresh instance, walks
 * the public fields in step with the new object's fields, clones ICloneable values and copies the
 * rest. It then rebuilds list and dictionary contents so that cloneable items are cloned too.
 */
using System;
using System.Reflection;
using System.Collections;

namespace lorlaTra.Client.Interface.Model.Documents
{
    public class XmlDataBaseClass : ICloneable
    {
        public object Clone()
        {
            return Clone(this);
        }

        /// <summary>
        /// Only public fields are copied, so properties and private fields keep what the
        /// parameterless constructor gives them. Example: for NFeCobranca310VO with fat and two dup
        /// entries, fat is cloned recursively, dup is copied by ArrayList.Clone, and then both
        /// entries are replaced with clones.
        /// </summary>
        public object Clone(object cloneableObj)
        {
            object newObject = Activator.CreateInstance(cloneableObj.GetType());
            // Both arrays come from the same runtime type, so index i pairs each source field with
            // its target.
            FieldInfo[] methodInfo = newObject.GetType().GetFields();

            int i = 0;

            foreach (FieldInfo field in cloneableObj.GetType().GetFields())
            {

                // Strings match here, and string Clone returns the same instance. A null value is
                // skipped, so a null dup list comes back as the empty ArrayList from the
                // initializer.
                if (field.FieldType.GetInterface("ICloneable", true) != null)
                {
                    ICloneable icloneable = (ICloneable)field.GetValue(cloneableObj);

                    if (icloneable != null)
                    {
                        methodInfo[i].SetValue(newObject, icloneable.Clone());
                    }
                }
                else
                {
                    methodInfo[i].SetValue(newObject, field.GetValue(cloneableObj));
                }

                // Strings implement IEnumerable and reach this branch, but match neither IList nor
                // IDictionary, so they stay as copied.
                if(field.FieldType.GetInterface("IEnumerable", true) != null && field.GetValue(cloneableObj) != null)
                {
                    IEnumerable items = (IEnumerable) field.GetValue(cloneableObj);

                    Type IList =  methodInfo[i].FieldType.GetInterface("IList", true);
                    Type IDictionary = methodInfo[i].FieldType.GetInterface("IDictionary", true);

                    int j = 0;

                    if (IList != null)
                    {
                        IList list = (IList) methodInfo[i].GetValue(newObject);
                        // The same reference means the list type is not ICloneable and was copied
                        // as is, so a new list is filled before items are replaced.
                        if (ReferenceEquals(list, items))
                        {
                            list = (IList)Activator.CreateInstance(list.GetType());
                            foreach (Object item in items) list.Add(item);
                            methodInfo[i].SetValue(newObject, list);
                        }
                        foreach (Object item in items)
                        {
                            // Null and non-cloneable items keep the shallow reference.
                            if (item != null && item.GetType().GetInterface("ICloneable", true) != null)
                            {
                                ICloneable icloneable = (ICloneable)item;
                                list[j] = icloneable.Clone();
                            }
                            j++;
                        }
                    }
                    else if(IDictionary != null)
                    {
                        IDictionary dic = (IDictionary)methodInfo[i].GetValue(newObject);
                        j = 0;
                        foreach (DictionaryEntry item in items)
                        {
                            if (item.Value != null && item.Value.GetType().GetInterface("ICloneable", true) != null)
                            {
                                ICloneable icloneable = (ICloneable)item.Value;
                                dic[item.Key] = icloneable.Clone();
                            }
                            j++;
                        }
                    }
                }
                i++;
            }
            
            return newObject;
        }
    }
}
