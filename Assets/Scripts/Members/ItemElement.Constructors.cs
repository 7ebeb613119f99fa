using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// An item built from the item web API (CommonUtil.GetItem) instead of the master data: the answer
/// is a JSON object whose fields fill the public fields of the same name.
/// </summary>
public partial class ItemElement
{
	public ItemElement()
	{
	}

	public ItemElement(int product_id, string record) : this(product_id, record, false)
	{
	}

	/// <summary>
	/// The item product_id, filled from record (the web answer) when it holds one; is_json tells
	/// that the caller asked for the JSON form, which needs no other reading.
	/// </summary>
	public ItemElement(int product_id, string record, bool is_json)
	{
		id = product_id;
		itemNo = product_id;
		if (string.IsNullOrEmpty(record))
		{
			return;
		}
		Dictionary<string, string> values = new JSONObject(record).ToDictionary();
		if (values == null)
		{
			return;
		}
		foreach (KeyValuePair<string, string> value in values)
		{
			FieldInfo field = GetType().GetField(value.Key, BindingFlags.Public | BindingFlags.Instance);
			if (field == null || value.Value == null)
			{
				continue;
			}
			Type type = field.FieldType;
			if (type == typeof(string))
			{
				field.SetValue(this, value.Value);
			}
			else if (type == typeof(bool))
			{
				field.SetValue(this, value.Value == "1" || string.Equals(value.Value, "true", StringComparison.OrdinalIgnoreCase));
			}
			else if (type.IsPrimitive)
			{
				double number;
				if (double.TryParse(value.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
				{
					field.SetValue(this, Convert.ChangeType(number, type));
				}
			}
		}
	}

	/// <summary>The item when the web API cannot be reached: the master data row, else a bare item.</summary>
	public static ItemElement CreateOfflineData(int product_id)
	{
		ItemElement element = GlobalResources.GLOBAL_RESOURCES != null && GlobalResources.GLOBAL_RESOURCES.itemData != null
			? GlobalResources.GLOBAL_RESOURCES.itemData.find(product_id)
			: null;
		return element ?? new ItemElement(product_id, string.Empty);
	}

	/// <summary>An item the web API gave no data for: only its id.</summary>
	public static ItemElement CreateUnKnownData(int product_id)
	{
		return new ItemElement(product_id, string.Empty);
	}
}
