namespace GameDataEditor
{
    /// <summary>
    /// One story level (schema LevelData, keys "level1", "level2", ...): its time, star thresholds,
    /// best stars, rewards and lock state.
    /// </summary>
    public class GDELevelDataData : GDERecord
    {
        public int Time { get { return GetInt(); } set { SetInt(value); } }
        public int g1st { get { return GetInt(); } set { SetInt(value); } }
        public int g2st { get { return GetInt(); } set { SetInt(value); } }
        public int g3st { get { return GetInt(); } set { SetInt(value); } }
        public int nowStars { get { return GetInt(); } set { SetInt(value); } }
        public int money { get { return GetInt(); } set { SetInt(value); } }
        public int exmoney { get { return GetInt(); } set { SetInt(value); } }
        public bool isunlcok { get { return GetBool(); } set { SetBool(value); } }
    }
}
