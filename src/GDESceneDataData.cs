namespace GameDataEditor
{
    /// <summary>
    /// One map (schema SceneData): lock state, prices in coins and real money, its purchase key,
    /// whether only a rewarded ad unlocks it, and the free mode level it starts.
    /// </summary>
    public class GDESceneDataData : GDERecord
    {
        public bool isunlcok { get { return GetBool(); } set { SetBool(value); } }
        public string paykey { get { return GetString(); } set { SetString(value); } }
        public string viewImage { get { return GetString(); } set { SetString(value); } }
        public int money { get { return GetInt(); } set { SetInt(value); } }
        public string usd { get { return GetString(); } set { SetString(value); } }
        public string sceneShowName { get { return GetString(); } set { SetString(value); } }
        public bool Onlywatchad { get { return GetBool(); } set { SetBool(value); } }
        public int FreeModelevel { get { return GetInt(); } set { SetInt(value); } }
    }
}
