namespace GameDataEditor
{
    /// <summary>
    /// The player's record (schema UserData): level, car and map in use, and coins.
    /// </summary>
    public class GDEUserDataData : GDERecord
    {
        public int nowlevel { get { return GetInt(); } set { SetInt(value); } }
        public string nowcar { get { return GetString(); } set { SetString(value); } }
        public string nowScene { get { return GetString(); } set { SetString(value); } }
        public int money { get { return GetInt(); } set { SetInt(value); } }
    }
}
