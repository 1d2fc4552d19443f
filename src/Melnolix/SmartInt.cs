namespace Melnolix
{
    /// <summary>
    /// A number of the player's record and of the tables: an int in and out, printed as the
    /// number. The static constructor runs on the first conversion, before any record is saved,
    /// and has LitJson write it as a plain JSON number; LitJson reads one back through the
    /// implicit conversion from int.
    /// </summary>
    public struct SmartInt
    {
        private int mValue;

        static SmartInt()
        {
            LitJson.JsonMapper.RegisterExporter<SmartInt>((value, writer) => writer.Write(value.mValue));
        }

        public static implicit operator int(SmartInt value)
        {
            return value.mValue;
        }

        public static implicit operator SmartInt(int value)
        {
            SmartInt smartInt;
            smartInt.mValue = value;
            return smartInt;
        }

        public override string ToString()
        {
            return mValue.ToString();
        }
    }
}
