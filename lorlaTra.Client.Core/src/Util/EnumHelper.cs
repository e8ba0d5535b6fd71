/*
 * Turns enum values into display text from their Description attribute and lists a whole enum type
 * as value-text pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace lorlaTra.Client.Core.Util
{
	public static class EnumHelper
	{
		#region// PUBLIC

		public static string GetEnumDescription(Enum enumValue)
		{
			var fi = enumValue.GetType().GetField(enumValue.ToString());
			var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

			// Values without a Description attribute fall back to their enum name.
			return attributes.Length > 0 ? attributes[0].Description : enumValue.ToString();
		}

		/// <summary>
		/// A non-enum type makes Enum.GetValues throw; items are KeyValuePair&lt;Enum, string&gt;.
		/// </summary>
		public static IList ToList(this Type type)
		{
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}

			var list = new ArrayList();
			var enumValues = Enum.GetValues(type);

			foreach (Enum value in enumValues)
			{
				list.Add(new KeyValuePair<Enum, string>(value, GetEnumDescription(value)));
			}

			return list;
		}

		#endregion
	}
}
