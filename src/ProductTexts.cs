/*
 * Keeps product text containers in a dictionary whose base class drives reading and writing; this
 * class supplies the concrete container type. ReadValue builds a container from its main part. In
 * the extended pass, ReadExtendedValue loads only TenderText into the container it is given, and
 * CreateNewExtendedValue supplies an empty container without reading anything.
 */
using System;
using System.Runtime.Serialization;
using M3DToolBox.Abstract.System;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl
{
    [Serializable]
    public class ProductTexts : TextDictionaryExtendedBase<Abstract.IProductTextContainer>, Abstract.IProductTexts
    {
        public ProductTexts()
        {
        }

        protected ProductTexts(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override Abstract.IProductTextContainer CreateEmpty()
        {
            return new ProductTextContainer();
        }

        protected override Abstract.IProductTextContainer ReadValue(IBinaryReader reader)
        {
            var pt = new ProductTextContainer();
            pt.Load(reader);
            return pt;
        }

        protected override Abstract.IProductTextContainer CreateNewExtendedValue(IBinaryReader reader)
        {
            return CreateEmpty();
        }

        protected override void ReadExtendedValue(Abstract.IProductTextContainer container, IBinaryReader reader)
        {
            container.LoadExtended(reader);
        }
    }
}
