/*
 * Holds one photometric measurement: descriptive text, efficiency factors and a light distribution
 * of C and gamma angles with intensity and luminance grids. It stores all of this as a single
 * "CONTENTS" stream in compound-file storage. The distribution values live in a LightDistribution
 * instance that the properties forward to. Setting its intensity or luminance arrays recomputes
 * the maxima, cutoffs and C-indices from them. SaveContents and LoadContents handle the fields in
 * one fixed order, and the luminance block is read only for version 1.1 or later. Save always sets
 * the version to 1.1 before writing.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using M3DToolBox.Abstract.CompoundFile;
using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Photometry;

/// <summary>
/// Defines a Photometric object
/// </summary>
[PublicAPI]
public class UldPhotometricObject : UldItemBase, IUldPhotometricObject
{
    /// <summary>
    /// Url, e.g. to photometric web laboratory
    /// </summary>
    public string Url { get; set; } = String.Empty;

    /// <summary>
    /// Measurement procedure
    /// </summary>
    public string MeasureProtocol { get; set; } = String.Empty;

    /// <summary>
    /// Measurement device tilt angle
    /// </summary>
    public double MeasureTilt { get; set; }

    /// <summary>
    /// Correction factor
    /// </summary>
    public double CorrectionFactor { get; set; } = 1;

    /// <summary>
    /// Product name
    /// </summary>
    public string Name { get; set; } = String.Empty;

    /// <summary>
    /// Product manufacturer name
    /// </summary>
    public string Manufacturer { get; set; } = String.Empty;

    /// <summary>
    /// Luminous flux outcoming bottom (DLOR)
    /// </summary>
    public double EtaBelow { get; set; }

    /// <summary>
    /// Luminous flux outcoming top (ULOR)
    /// </summary>
    public double EtaAbove { get; set; }

    /// <summary>
    /// Not implemented
    /// </summary>
    public double Eta { get; set; }

    /// <inheritdoc />
    public double[] CAngles
    {
        // Every distribution property below forwards to _lightDistribution, so that object is the
        // only place these values are held.
        get => _lightDistribution.CAngles;
        set => _lightDistribution.CAngles = value;
    }

    /// <inheritdoc />
    public double[] GAngles
    {
        get => _lightDistribution.GAngles;
        set => _lightDistribution.GAngles = value;
    }

    /// <inheritdoc />
    public double[] IntensityValues
    {
        get => _lightDistribution.IntensityValues;
        set => _lightDistribution.IntensityValues = value;
    }

    /// <inheritdoc />
    public double[] LuminanceValues
    {
        get => _lightDistribution.LuminanceValues;
        set => _lightDistribution.LuminanceValues = value;
    }

    /// <summary>
    /// Half intensity angle.
    /// </summary>
    /// <remarks>
    /// Very rarely specified. In most cases, the real half intensity angle is 
    /// calculated by the software (if it bothers).
    /// </remarks>
    public double[] HalfValueAngles { get; set; } = Array.Empty<double>();

    /// <inheritdoc />
    public double[] DirectRatios
    {
        get => _directRatios;
        set
        {
            // The array is written and read as exactly MaxDirectRatios doubles with no count, so
            // any other length is rejected here.
            if (value.Length != MaxDirectRatios)
            {
                throw new ArgumentException($"Drr must have a size of {MaxDirectRatios}");
            }

            _directRatios = value;
        }
    }
    
    /// <summary>
    /// The associated light emitting module.
    /// </summary>
    public IUldLightEmittingObject? UldLightEmittingObject { get; set; }

    /// <inheritdoc />
    public double CutoffBelow
    {
        get => _lightDistribution.CutoffBelow;
        set => _lightDistribution.CutoffBelow = value;
    }

    /// <inheritdoc />
    public double CutoffAbove
    {
        get => _lightDistribution.CutoffAbove;
        set => _lightDistribution.CutoffAbove = value;
    }

    /// <inheritdoc />
    public double IMax
    {
        get => _lightDistribution.IMax;
        set => _lightDistribution.IMax = value;
    }

    /// <inheritdoc />
    public double CIMax
    {
        get => _lightDistribution.CIMax;
        set => _lightDistribution.CIMax = value;
    }

    /// <inheritdoc />
    public double GIMax
    {
        get => _lightDistribution.GIMax;
        set => _lightDistribution.GIMax = value;
    }

    /// <inheritdoc />
    public int C90Index
    {
        get => _lightDistribution.C90Index;
        set => _lightDistribution.C90Index = value;
    }

    /// <inheritdoc />
    public int C180Index
    {
        get => _lightDistribution.C180Index;
        set => _lightDistribution.C180Index = value;
    }

    /// <inheritdoc />
    public int C270Index
    {
        get => _lightDistribution.C270Index;
        set => _lightDistribution.C270Index = value;
    }

    /// <inheritdoc />
    public double GIncrement
    {
        get => _lightDistribution.GIncrement;
        set => _lightDistribution.GIncrement = value;
    }

    /// <inheritdoc />
    public double CIncrement
    {
        get => _lightDistribution.CIncrement;
        set => _lightDistribution.CIncrement = value;
    }

    /// <inheritdoc />
    public LdtSymmetry Symmetry
    {
        get => _lightDistribution.Symmetry;
        set => _lightDistribution.Symmetry = value;
    }

    /// <inheritdoc />
    public double LuminanceMax
    {
        get => _lightDistribution.LuminanceMax;
        set => _lightDistribution.LuminanceMax = value;
    }

    /// <inheritdoc />
    public double CLuminanceMax
    {
        get => _lightDistribution.CLuminanceMax;
        set => _lightDistribution.CLuminanceMax = value;
    }

    /// <inheritdoc />
    public double GLuminanceMax
    {
        get => _lightDistribution.GLuminanceMax;
        set => _lightDistribution.GLuminanceMax = value;
    }

    /// <summary>
    /// Fixed length of DirectRatios; the constant also appears in the size check in
    /// ValidatePhotometrySizes.
    /// </summary>
    private const int MaxDirectRatios = 10;

    /// <summary>
    /// Class id that Save writes to the storage.
    /// </summary>
    private static readonly Guid DefaultClsid = Guid.Parse("1CB11149-62C6-11D4-A254-0060086E6D73");
    private static readonly IUldVersion DefaultVersion = new UldVersion(ConstantValues.UldVersion_1_1);

    private double[] _directRatios = new double[MaxDirectRatios];
    private readonly ILightDistribution _lightDistribution = new LightDistribution();

    public UldPhotometricObject()
        : base(DefaultClsid, DefaultVersion)
    {
    }

    /// <summary>
    /// Chains to the parameterless constructor so the class id and version are set before the
    /// module is attached.
    /// </summary>
    public UldPhotometricObject(IUldLightEmittingObject leo)
        : this()
    {
        UldLightEmittingObject = leo;
    }

    /// <summary>
    /// The write order here must match LoadContents exactly, because the stream has no field tags;
    /// moving or adding a field breaks reading.
    /// </summary>
    protected override void SaveContents(IBinaryWriter writer)
    {
        base.SaveContents(writer);
        writer.Write(CutoffBelow);
        writer.Write(CutoffAbove);
        writer.Write(IMax);
        writer.Write(CIMax);
        writer.Write(GIMax);
        writer.Write(C90Index);
        writer.Write(C180Index);
        writer.Write(C270Index);
        writer.Write(MeasureTilt);
        writer.Write(CorrectionFactor);
        writer.Write(GIncrement);
        writer.Write(CIncrement);
        writer.WriteEnum(Symmetry);
        writer.Write(EtaBelow);
        writer.Write(EtaAbove);
        writer.Write(Eta);
        writer.WriteUldString(Url);
        writer.WriteUldString(MeasureProtocol);
        writer.WriteUldString(Name);
        writer.WriteUldString(Manufacturer);
        // The photometry block comes after the strings and before the luminance block, which
        // LoadContents reads only for version 1.1 or later.
        SavePhotometry(writer);
        writer.WriteArrayWithCount(LuminanceValues);
        writer.Write(LuminanceMax);
        writer.Write(CLuminanceMax);
        writer.Write(GLuminanceMax);
    }

    /// <inheritdoc />
    public override void Save(ICFStorage storage)
    {
        storage.Clsid = Clsid;
        // The version is set to 1.1 because SaveContents always writes the luminance block, and
        // LoadContents reads that block only when the stored version is not lower than 1.1.
        UpdateVersionTo(DefaultVersion);
        Version!.Save(storage);
        SaveContents(storage);
    }

    protected override void LoadItem(ICFStorage baseStorage, ICFItem item)
    {
        Stream? stream = null;
        switch (item.Name)
        {
            // The version item is not parsed here, so no stream is opened and the Dispose call
            // below sees null.
            case "VersionInfo":
                break;
            case "CONTENTS":
                stream = item.GetAsStreamCopy();
                LoadContents(stream);
                break;
            default:
                // Any item name other than these two stops the load with an exception.
                throw new UnknownStorageItemException($"'{item.Name}' is an unknown item for {nameof(UldPhotometricObject)}.");
        }

        stream?.Dispose();
    }

    protected override void LoadContents(IBinaryReader reader)
    {
        base.LoadContents(reader);
        // Values read here for the maximum, cutoff, index and increment fields can be changed when
        // LoadPhotometry assigns IntensityValues. That recalculation always reassigns the three
        // C-indices and may raise IMax, adjust the cutoffs or zero an increment.
        CutoffBelow = reader.ReadDouble();
        CutoffAbove = reader.ReadDouble();
        IMax = reader.ReadDouble();
        CIMax = reader.ReadDouble();
        GIMax = reader.ReadDouble();
        C90Index = reader.ReadInt32();
        C180Index = reader.ReadInt32();
        C270Index = reader.ReadInt32();
        MeasureTilt = reader.ReadDouble();
        CorrectionFactor = reader.ReadDouble();
        GIncrement = reader.ReadDouble();
        CIncrement = reader.ReadDouble();
        Symmetry = reader.ReadEnum<LdtSymmetry>();
        EtaBelow = reader.ReadDouble();
        EtaAbove = reader.ReadDouble();
        Eta = reader.ReadDouble();
        // A null string from the reader becomes empty, so the text properties are never null after
        // a load.
        Url = reader.ReadUldString() ?? String.Empty;
        MeasureProtocol = reader.ReadUldString() ?? String.Empty;
        Name = reader.ReadUldString() ?? String.Empty;
        Manufacturer = reader.ReadUldString() ?? String.Empty;
        LoadPhotometry(reader);
        
        if (!Version!.IsLower(ConstantValues.UldVersion_1_1))
        {
            // Assigning LuminanceValues recomputes the luminance maximum from the grid, and the
            // three stored values read next then replace it.
            LuminanceValues = reader.ReadDoubleArrayWithCount();
            LuminanceMax = reader.ReadDouble();
            CLuminanceMax = reader.ReadDouble();
            GLuminanceMax = reader.ReadDouble();
        }
    }

    private void LoadPhotometry(IBinaryReader reader)
    {
        // The three counts come first in the photometry block: number of C angles, number of gamma
        // angles and number of half value angles.
        int nc = reader.ReadInt32();
        int ng = reader.ReadInt32();
        int drr = reader.ReadInt32();
        ValidatePhotometrySizes(reader, nc, ng, drr);
        DirectRatios = reader.ReadDoubleArray(MaxDirectRatios);
        // The angle arrays must be assigned before IntensityValues, because that setter walks
        // CAngles and GAngles to index the intensity grid and derive maxima, cutoffs and
        // C-indices.
        CAngles = reader.ReadDoubleArray(nc);
        GAngles = reader.ReadDoubleArray(ng);
        // The intensity grid is stored C-major: one run of ng gamma values for each C angle.
        IntensityValues = reader.ReadDoubleArray(nc * ng);
        HalfValueAngles = reader.ReadDoubleArray(drr);
    }

    private static void ValidatePhotometrySizes(IBinaryReader reader, int nc, int ng, int drr)
    {
        // Negative counts are rejected. So is an nc times ng product that does not fit an int,
        // because that product is passed as an int count when the intensities are read.
        if (nc < 0 || ng < 0 || drr < 0 || (long)nc * ng > int.MaxValue)
        {
            throw new InvalidDataException("Invalid photometry dimensions.");
        }

        Stream baseStream = reader.BaseStream;
        // The check against remaining data runs only when the stream can seek. Otherwise an
        // oversized count is caught only when the reader runs short.
        if (baseStream.CanSeek)
        {
            // Example: nc = 24, ng = 19, drr = 2 gives 10 + 24 + 19 + 456 + 2 = 511 doubles, so at
            // least 4088 bytes must remain after the three counts.
            long valueCount = MaxDirectRatios + (long)nc + ng + (long)nc * ng + drr;
            long remainingValues = (baseStream.Length - baseStream.Position) / sizeof(double);
            if (valueCount > remainingValues)
            {
                throw new InvalidDataException("Photometry dimensions exceed the available data.");
            }
        }
    }

    /// <summary>
    /// Writes the layout that LoadPhotometry reads back: three counts, the fixed-length direct
    /// ratios, then the angle, intensity and half value angle arrays.
    /// </summary>
    private void SavePhotometry(IBinaryWriter writer)
    {
        writer.Write(CAngles.Length);
        writer.Write(GAngles.Length);
        writer.Write(HalfValueAngles.Length);
        writer.WriteArray(DirectRatios);
        writer.WriteArray(CAngles);
        writer.WriteArray(GAngles);
        // Uses the product of the two angle counts, which matches the nc times ng values read back
        // on load.
        writer.WriteArray(IntensityValues, GAngles.Length * CAngles.Length);
        writer.WriteArray(HalfValueAngles);
    }

    /// <inheritdoc />
    public void CalculateIntensitiesDependentParameters()
    {
        // Call this after filling the intensity array in place, because only assigning the
        // property triggers the recalculation.
        _lightDistribution.CalculateIntensitiesDependentParameters();
    }

    /// <inheritdoc />
    public void CalculateLuminanceDependentParameters()
    {
        _lightDistribution.CalculateLuminanceDependentParameters();
    }
}
