namespace GARDEVIK.Droid
{
    /// <summary>
    /// Android resource ids the head's code uses (the Android build generates this class from Resources/).
    /// </summary>
    public partial class Resource
    {
        public partial class Layout
        {
            public const int Tabbar = 0x7f0b0000;
            public const int Toolbar = 0x7f0b0001;
        }
    }
}
