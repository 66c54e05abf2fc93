// Stand-in for the Game Data Editor plug-in's runtime (GDEDataManager and the data classes' base).
// Init reads Resources/<file>.json (a TextAsset) with System.Text.Json into DataDictionary:
// record key -> that record's fields (Dictionary<string, object>), the schema name in "_gdeSchema",
// an item field holding the key of another record. TryGetCustom builds the typed data class for a
// key (null when absent). A data class reads a field from PlayerPrefs under "<record key>_<field>"
// and falls back to the JSON value; setting a field writes it there, so every object for that key
// sees the change.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor
{
    public static class GDEDataManager
    {
        public static Dictionary<string, object> DataDictionary = new Dictionary<string, object>();

        public static void Init(string file)
        {
            TextAsset asset = Resources.Load(file) as TextAsset;
            using (JsonDocument doc = JsonDocument.Parse(asset.text))
            {
                DataDictionary = (Dictionary<string, object>)Value(doc.RootElement);
            }
        }

        static object Value(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> fields = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                        fields[p.Name] = Value(p.Value);
                    return fields;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement x in e.EnumerateArray())
                        list.Add(Value(x));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    int i;
                    return e.TryGetInt32(out i) ? (object)i : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        // Keys of the records of one schema, in file order.
        public static void GetAllDataKeysBySchema(string schema, out List<string> keys)
        {
            keys = new List<string>();
            foreach (KeyValuePair<string, object> pair in DataDictionary)
            {
                if ((string)((Dictionary<string, object>)pair.Value)["_gdeSchema"] == schema)
                    keys.Add(pair.Key);
            }
        }
    }

    // Base of the generated data classes: their properties call these with the property's name.
    public abstract class GDERecord
    {
        public string Key { get; internal set; }
        internal Dictionary<string, object> fields;

        object Default(string field)
        {
            object value;
            fields.TryGetValue(field, out value);
            return value;
        }

        string Pref(string field) { return Key + "_" + field; }

        protected int GetInt([CallerMemberName] string field = null) { return PlayerPrefs.GetInt(Pref(field), Convert.ToInt32(Default(field))); }
        protected void SetInt(int value, [CallerMemberName] string field = null) { PlayerPrefs.SetInt(Pref(field), value); }
        protected float GetFloat([CallerMemberName] string field = null) { return PlayerPrefs.GetFloat(Pref(field), Convert.ToSingle(Default(field))); }
        protected void SetFloat(float value, [CallerMemberName] string field = null) { PlayerPrefs.SetFloat(Pref(field), value); }
        protected bool GetBool([CallerMemberName] string field = null) { return PlayerPrefs.GetInt(Pref(field), Convert.ToBoolean(Default(field)) ? 1 : 0) == 1; }
        protected void SetBool(bool value, [CallerMemberName] string field = null) { PlayerPrefs.SetInt(Pref(field), value ? 1 : 0); }
        protected string GetString([CallerMemberName] string field = null) { return PlayerPrefs.GetString(Pref(field), (string)Default(field)); }
        protected void SetString(string value, [CallerMemberName] string field = null) { PlayerPrefs.SetString(Pref(field), value); }

        // A field naming another record by its key.
        protected T GetCustom<T>([CallerMemberName] string field = null) where T : GDERecord, new()
        {
            T data;
            GDEDataManager.DataDictionary.TryGetCustom(GetString(field), out data);
            return data;
        }
        protected void SetCustom(GDERecord value, [CallerMemberName] string field = null) { SetString(value.Key, field); }

        // A list of record keys, as in the JSON.
        protected List<T> GetCustomList<T>([CallerMemberName] string field = null) where T : GDERecord, new()
        {
            List<T> list = new List<T>();
            foreach (object key in (List<object>)Default(field))
            {
                T data;
                GDEDataManager.DataDictionary.TryGetCustom((string)key, out data);
                list.Add(data);
            }
            return list;
        }
    }
}

// TryGetCustom lies outside the namespace so it is found without `using GameDataEditor;`, as
// RestorePurchaseCheck calls it.
public static class GDEDataExtensions
{
    public static bool TryGetCustom<TKey, TValue, T>(this Dictionary<TKey, TValue> dict, TKey key, out T data)
        where T : GameDataEditor.GDERecord, new()
    {
        data = null;
        TValue record;
        if (!dict.TryGetValue(key, out record))
            return false;
        data = new T();
        data.Key = key.ToString();
        data.fields = (Dictionary<string, object>)(object)record;
        return true;
    }
}
