#region Using Directives

using System;
using System.Collections.Generic;
using M3DToolBox.Abstract.System;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;

#endregion

namespace UnifiedLuminaireDataTools.Impl.LightEmittingObj
{
    /// <summary>
    /// Maintenance intervals plus one factor array per environment condition. Indices 0–3 are the
    /// very clean, clean, normal and dirty arrays.
    /// </summary>
    public class LeoMaintenanceFactors : ItemBase, ILeoMaintenanceFactors
    {
        #region Construction

        public LeoMaintenanceFactors()
        {
            // One empty array per enum name, so the named accessors and IsFactoryValid work right
            // after construction.
            _allFactors = new double[DefaultEnvironmentConditionsCount][];

            for (var i = 0; i < DefaultEnvironmentConditionsCount; ++i)
                _allFactors[i] = Array.Empty<double>();
        }

        #endregion

        #region Methods

        private static readonly int DefaultEnvironmentConditionsCount = Enum.GetNames(typeof(EnvironmentConditions)).Length;

        public double[] Intervals { get; set; } = Array.Empty<double>();

        private double[][] _allFactors;

        /// <summary>
        /// These accessors use fixed indices and rely on at least four entries. Load keeps every
        /// array the stream gives and fills the missing conditions with empty arrays.
        /// </summary>
        public double[] VeryCleanFactors { get => _allFactors[0]; set => _allFactors[0] = value; }
        public double[] CleanFactors { get => _allFactors[1]; set => _allFactors[1] = value; }
        public double[] NormalFactors { get => _allFactors[2]; set => _allFactors[2] = value; }
        public double[] DirtyFactors { get => _allFactors[3]; set => _allFactors[3] = value; }

        public bool IsIntervalsValid()
        {
            if (Intervals == null)
                return false;

            return Intervals.Length != 0;
        }

        /// <summary>
        /// Returns false when the condition index is past the stored arrays, or when its array is
        /// null or empty.
        /// </summary>
        public bool IsFactoryValid(EnvironmentConditions condition)
        {
            if (_allFactors?.Length > (int)condition)
            {
                var f = _allFactors[(int)condition];

                if (f == null)
                    return false;

                return f.Length != 0;
            }

            return false;
        }

        public override void Load(IBinaryReader reader)
        {
            Intervals = Array.Empty<double>();
            // After this reset, if the stream lists no conditions, the entries are null rather
            // than empty arrays.
            _allFactors = new double[DefaultEnvironmentConditionsCount][];
            Intervals = reader.ReadDoubleArrayWithCount();

            var envConditionsCount = reader.ReadInt32();

            if (envConditionsCount <= 0)        // In case no maintenance factors are given.
                return;

            var factors = new List<double[]>();

            for (var i = 0; i < Math.Max(envConditionsCount, DefaultEnvironmentConditionsCount); ++i)
                factors.Add(i < envConditionsCount ? reader.ReadDoubleArrayWithCount() : Array.Empty<double>());

            // The array length follows the count in the stream where it exceeds the number of enum
            // names.
            _allFactors = factors.ToArray();
        }

        public override void Save(IBinaryWriter writer)
        {
            writer.WriteArrayWithCount(Intervals);
            // Writes the current number of arrays, so a loaded file keeps a larger condition count
            // on saving.
            writer.Write(_allFactors.Length);

            foreach (var d in _allFactors)
                writer.WriteArrayWithCount(d);
        }

        #endregion
    }
}
