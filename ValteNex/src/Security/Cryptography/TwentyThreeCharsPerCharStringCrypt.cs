namespace ValteNex.Security.Cryptography {
    /// <summary>
    /// Like ElevenCharsPerCharStringCrypt, with blocks of twenty-three letters and digits.
    /// </summary>
    public class TwentyThreeCharsPerCharStringCrypt : ElevenCharsPerCharStringCrypt {
        public TwentyThreeCharsPerCharStringCrypt() : base(23) { }
    }
}
