/*
 * Stores a color as four integer channels from 0 to 255, each also exposed as a double from 0 to
 * 1. It converts to and from a packed 32-bit color reference: red in the low byte, green in the
 * next byte, blue in the third. Alpha lives only in memory, because the packed form, and so Load
 * and Save, carry red, green and blue only.
 */
#region Using Directives

using System;
using M3DToolBox.Abstract.System;
using UnifiedLuminaireDataTools.Abstract.MathTypes;
using UnifiedLuminaireDataTools.Impl.Common;

#endregion

namespace UnifiedLuminaireDataTools.Impl.MathTypes
{
    public class RgbColor : ItemBase, IRgbColor
    {
        #region Construction

        public RgbColor() { }

        public RgbColor(int colorRef)
        {
            Load(colorRef);
        }

        #endregion

        #region Methods

        private int _alphaInt;
        private int _redInt;
        private int _greenInt;
        private int _blueInt;

        /// <summary>
        /// The double setters check the range 0 to 1, then scale by 255 and truncate. Example: 0.5
        /// becomes 127 (127.5 truncated) and reads back as 127/255, about 0.498.
        /// </summary>
        public double Alpha { get => ToDouble(AlphaInt); set { ThrowOnInvalid(value); AlphaInt = ToInt(value); } }
        public int AlphaInt { get => _alphaInt; set { ThrowOnInvalid(value); _alphaInt = value; } }

        public double Red { get => ToDouble(RedInt); set { ThrowOnInvalid(value); RedInt = ToInt(value); } }
        public int RedInt { get => _redInt; set { ThrowOnInvalid(value); _redInt = value; } }

        public double Green { get => ToDouble(GreenInt); set { ThrowOnInvalid(value); GreenInt = ToInt(value); } }
        public int GreenInt { get => _greenInt; set { ThrowOnInvalid(value); _greenInt = value; } }

        public double Blue { get => ToDouble(BlueInt); set { ThrowOnInvalid(value); BlueInt = ToInt(value); } }
        public int BlueInt { get => _blueInt; set { ThrowOnInvalid(value); _blueInt = value; } }

        public void Load(int colorRef)
        {
            // Each channel is masked before shifting, so bits above the third byte are ignored.
            // Example: 0x00FF8040 gives red 64, green 128 and blue 255, and AlphaInt is left
            // unchanged.
            RedInt = colorRef & 0xFF;
            GreenInt = (colorRef & 0xFF00) >> 0x08;
            BlueInt = (colorRef & 0xFF0000) >> 0x10;
        }

        public override void Load(IBinaryReader reader)
        {
            var colorRef = reader.ReadInt32();
            Load(colorRef);
        }

        public override void Save(IBinaryWriter writer)
        {
            writer.Write(ToInt32());
        }

        public int ToInt32()
        {
            // This is the inverse of Load(int). The setters keep each channel between 0 and 255,
            // so the shifted values never overlap.
            return RedInt | (GreenInt << 0x08) | (BlueInt << 0x10);
        }

        private static int ToInt(double v)
        {
            return (int)(v * byte.MaxValue);
        }

        private static double ToDouble(int v)
        {
            return v / (double)byte.MaxValue;
        }

        private static void ThrowOnInvalid(int value)
        {
            // Every integer setter runs this check, and so does each double setter after scaling,
            // so a channel cannot hold a value outside one byte.
            if (value > byte.MaxValue || value < 0)
                throw new ArgumentOutOfRangeException(nameof(value), value, "Value must be between 0 and 255");
        }

        private static void ThrowOnInvalid(double value)
        {
            if (value > 1 || value < 0)
                throw new ArgumentOutOfRangeException(nameof(value), value, "Value must be between 0 and 1");
        }

        #endregion
    }
}
