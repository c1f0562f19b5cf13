/*
 * Holds one lamp selection record: version number, lamp type, designation type, manufacturer,
 * socket, control gear, power and voltage. Load reads it from a flat binary sequence, and Save
 * writes the fields in exactly that order.
 */
#region Using Directives

using M3DToolBox.Extensions;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.Common;

#endregion

namespace UnifiedLuminaireDataTools.Impl.LightEmittingObj
{
    public class LampSelectionData : ItemBase, ILampSelectionData
    {
        #region Construction

        public LampSelectionData()
        { }

        #endregion

        #region Methods

        public int ParamsVersion { get; set; }

        public string LampType { get; set; } = string.Empty;

        public int DesignationType { get; set; }

        public string Manufacturer { get; set; } = string.Empty;

        public string Socket { get; set; } = string.Empty;

        public string ControlGear { get; set; } = string.Empty;

        public double Power { get; set; }

        public double Voltage { get; set; }

        public override void Load(M3DToolBox.Abstract.System.IBinaryReader reader)
        {
            // The reads follow Save one for one. The stream has no field markers, so inserting or
            // reordering a read shifts every later value.
            ParamsVersion = reader.ReadInt32();
            // A null string from the reader becomes empty, so the string properties stay non-null
            // as their initializers make them.
            LampType = reader.ReadUldString() ?? string.Empty;
            DesignationType = reader.ReadInt32();
            Manufacturer = reader.ReadUldString() ?? string.Empty;
            Socket = reader.ReadUldString() ?? string.Empty;
            ControlGear = reader.ReadUldString() ?? string.Empty;
            Power = reader.ReadDouble();
            Voltage = reader.ReadDouble();
        }

        public override void Save(M3DToolBox.Abstract.System.IBinaryWriter writer)
        {
            writer.Write(ParamsVersion);
            writer.WriteUldString(LampType);
            writer.Write(DesignationType);
            writer.WriteUldString(Manufacturer);
            writer.WriteUldString(Socket);
            writer.WriteUldString(ControlGear);
            writer.Write(Power);
            writer.Write(Voltage);
        }

        #endregion
    }
}
