// Stand-in for the JsonData members of the game's modified LitJson that the served LitJson 0.19.0 lacks (see README).
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using LitJson;

// In the global namespace, as members of JsonData would be: some callers have no `using LitJson;`
// (PlayerController.cs, SActorSpineRole.cs, SBattlePlayerData.cs, SRewardData.cs).
public static class JsonDataExtensions
{
	// True when data is an object with that key (even if its value is null); false for any other JSON value.
	public static bool Contains(this JsonData data, string key)
	{
		return data != null && data.IsObject && data.ContainsKey(key);
	}

	// The array itself as a list: Add(item) appends to the JsonData (callers build arrays with it).
	public static IList asList(this JsonData data)
	{
		if (!data.IsArray) data.SetJsonType(JsonType.Array);
		return data;
	}

	// The value as T: numbers, strings and booleans convert to each other (a JSON string "12" or a JSON 12
	// both give 12 for int); other types are built by their InitFromJson(JsonData) if they have one
	// (the game's VOData classes), else by JsonMapper. A JSON null gives default(T).
	public static T GetType<T>(this JsonData data)
	{
		if (data == null) return default(T);
		Type t = typeof(T);
		if (typeof(IConvertible).IsAssignableFrom(t))
		{
			object v;
			switch (data.GetJsonType())
			{
				case JsonType.Int: v = (int)data; break;
				case JsonType.Long: v = (long)data; break;
				case JsonType.Double: v = (double)data; break;
				case JsonType.Boolean: v = (bool)data; break;
				case JsonType.String: v = (string)data; break;
				default: return default(T);
			}
			return (T)Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
		}
		MethodInfo init = t.GetMethod("InitFromJson", new Type[] { typeof(JsonData) });
		if (init == null) return JsonMapper.ToObject<T>(data.ToJson());
		T o = Activator.CreateInstance<T>();
		init.Invoke(o, new object[] { data });
		return o;
	}
}
