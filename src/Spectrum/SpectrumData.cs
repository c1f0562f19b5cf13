/*
 * Holds a spectrum as parallel arrays of integer wavelengths and double intensities, and
 * serializes each array separately as a count-prefixed block. Each Stream overload wraps the
 * stream in the toolbox BinaryReader or BinaryWriter and runs the matching reader or writer
 * overload, so both forms produce the same bytes.
 */
using System;
using System.IO;
using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using M3DToolBox.Impl.System;
using UnifiedLuminaireDataTools.Abstract.Spectrum;
using UnifiedLuminaireDataTools.Extensions;
using BinaryReader = M3DToolBox.Impl.System.BinaryReader;
using BinaryWriter = M3DToolBox.Impl.System.BinaryWriter;

namespace UnifiedLuminaireDataTools.Impl.Spectrum;

public class SpectrumData : ISpectrumData
{

    public int[] WaveLengths { get; set; }
    public double[] Intensities { get; set; }

    /// <summary>
    /// The default instance starts with empty arrays rather than null.
    /// </summary>
    public SpectrumData() : this(Array.Empty<int>(), Array.Empty<double>())
    {
    }

    public SpectrumData(int[] waveLengths, double[] intensities)
    {
        WaveLengths = waveLengths;
        Intensities = intensities;
    }

    public SpectrumData(ISpectrumData data)
    {
        WaveLengths = data.WaveLengths.CreateCopy();
        Intensities = data.Intensities.CreateCopy();
    }

    /// <summary>
    /// The reader is disposed as soon as the action returns.
    /// </summary>
    private static void Load(Stream stream, Action<IBinaryReader> readAction)
    {
        using IBinaryReader reader = new BinaryReader(stream);

        readAction.Invoke(reader);
    }

    /// <summary>
    /// Output is built in a private memory stream and only then moved to the target with CloneInto.
    /// </summary>
    private static void Save(Stream stream, Action<IBinaryWriter> writeAction)
    {
        using var internalStream = new MemoryStream();
        using IBinaryWriter writer = new BinaryWriter(internalStream);

        writeAction.Invoke(writer);

        internalStream.CloneInto(stream);
    }

    public void LoadIntensities(Stream stream) => Load(stream, LoadIntensities);
    public void LoadIntensities(IBinaryReader reader) => Intensities = reader.ReadDoubleArrayWithCount();

    public void LoadWaveLengths(Stream stream) => Load(stream, LoadWaveLengths);
    public void LoadWaveLengths(IBinaryReader reader) => WaveLengths = reader.ReadIntArrayWithCount();

    public void SaveIntensities(Stream stream) => Save(stream, SaveIntensities);
    public void SaveIntensities(IBinaryWriter writer) => writer.WriteArrayWithCount(Intensities);

    public void SaveWaveLengths(Stream stream) => Save(stream, SaveWaveLengths);
    public void SaveWaveLengths(IBinaryWriter writer) => writer.WriteArrayWithCount(WaveLengths);

}
