/*
 * Presents one car record as typed properties: each getter and setter hands off to the GDERecord
 * accessor for its type (bool, int, float, string, one Item record, or a list of them), so the
 * values live in GDERecord and this class holds no state of its own. The paint and wheel lists
 * have getters only, so they can't be replaced through this class, while the current and preview
 * picks and all the numbers can be set.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One car (schema Car): its paints and wheels (Item records named by key), the chosen and
    /// previewed ones, handling and speed per upgrade level, and its prices.
    /// </summary>
    public class GDECarData : GDERecord
    {
        public bool isunlcok { get { return GetBool(); } set { SetBool(value); } }
        public List<GDEItemData> paint_list { get { return GetCustomList<GDEItemData>(); } }
        public List<GDEItemData> wheel_list { get { return GetCustomList<GDEItemData>(); } }
        public GDEItemData nowpaint { get { return GetCustom<GDEItemData>(); } set { SetCustom(value); } }
        public GDEItemData nowwheel { get { return GetCustom<GDEItemData>(); } set { SetCustom(value); } }
        public GDEItemData temppaint { get { return GetCustom<GDEItemData>(); } set { SetCustom(value); } }
        public GDEItemData tempwheel { get { return GetCustom<GDEItemData>(); } set { SetCustom(value); } }
        public float handl { get { return GetFloat(); } set { SetFloat(value); } }
        public float handlAdd { get { return GetFloat(); } set { SetFloat(value); } }
        public float speed { get { return GetFloat(); } set { SetFloat(value); } }
        public float speedAdd { get { return GetFloat(); } set { SetFloat(value); } }
        public int nowLevel { get { return GetInt(); } set { SetInt(value); } }
        public int upDateMoney { get { return GetInt(); } set { SetInt(value); } }
        public int money { get { return GetInt(); } set { SetInt(value); } }
        public string buycarkeykey { get { return GetString(); } set { SetString(value); } }
        public string buycarneedrealmoney { get { return GetString(); } set { SetString(value); } }
    }
}
