/*
 * A filter with an id, a spectrum given by name, source, data, type and colour temperature, plus
 * texts and pictures.
 */
using System.Collections.Generic;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Abstract.Spectrum;

namespace UnifiedLuminaireDataTools.Abstract.Filter;

public interface IFilter : IContainer
{
    /// <summary>
    /// IFilterRelationObject.FilterIds lists filters by this value.
    /// </summary>
    int Id { get; set; }
    string SpectrumName { get; set; }
    /// <summary>
    /// Nullable, so a filter can have no source at all.
    /// </summary>
    SpectrumDataSource? DataSource { get; set; }
    ISpectrumData SpectrumData { get; set; }
    SpectrumType SpectrumType { get; set; }
    double SpectrumColorTemperature { get; set; }
    IFilterTexts Texts { get; }
    List<IUldPicture> Pictures { get; }
}
