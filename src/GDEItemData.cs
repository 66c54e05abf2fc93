namespace GameDataEditor
{
    /// <summary>
    /// A paint or wheel of a car (schema Item): lock state, price and the resource it shows.
    /// </summary>
    public class GDEItemData : GDERecord
    {
        public bool isunlcok { get { return GetBool(); } set { SetBool(value); } }
        public int money { get { return GetInt(); } set { SetInt(value); } }
        public string resouce { get { return GetString(); } set { SetString(value); } }
    }
}
