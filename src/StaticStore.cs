using System.Text.Json;
using UnityEngine;

// The table classes name this namespace in their usings; the store itself is global.
namespace pureSkin
{
}

/// <summary>
/// Base of the static data tables. Load reads the TextAsset "StaticStore/&lt;TableClass&gt;" once,
/// fills a new instance's public fields from its JSON by name, and keeps that instance. It never
/// returns null: without the asset the table is empty.
/// </summary>
public abstract class StaticStore<T> : ScriptableObject where T : StaticStore<T>
{
	static T cache;
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	public static T Load()
	{
		if (cache == null)
		{
			T table = ScriptableObject.CreateInstance<T>();
			var asset = Resources.Load("StaticStore/" + typeof(T).Name, typeof(TextAsset)) as TextAsset;
			if (asset != null)
			{
				using (var doc = JsonDocument.Parse(asset.text))
				{
					foreach (var p in doc.RootElement.EnumerateObject())
					{
						var field = typeof(T).GetField(p.Name);
						if (field != null)
							field.SetValue(table, p.Value.Deserialize(field.FieldType, options));
					}
				}
			}
			cache = table;
		}
		return cache;
	}
}
