/*
 * Keyed collection of lamp text containers whose reading is driven by the base class; these
 * overrides only supply the containers. The basic pass builds each value through ReadValue, which
 * fills Color and Name. The extended pass creates an empty container and then adds ArticleNo,
 * ArticleName and Description.
 */
namespace UnifiedLuminaireDataTools.Impl.LampData
{
    using System;
    using System.Runtime.Serialization;
    using M3DToolBox.Abstract.System;
    using UnifiedLuminaireDataTools.Abstract.LampData;
    using UnifiedLuminaireDataTools.Impl.Common;

    [Serializable]
    public class LampDataTexts : TextDictionaryExtendedBase<ILampDataTextContainer>, ILampDataTexts
    {
        public LampDataTexts()
        { }

        protected LampDataTexts(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {}

        protected override ILampDataTextContainer CreateEmpty()
        {
            return new LampDataTextContainer();
        }

        protected override ILampDataTextContainer ReadValue(IBinaryReader reader)
        {
            var newContainer = new LampDataTextContainer();
            newContainer.Load(reader);
            return newContainer;
        }

        /// <summary>
        /// The reader is not consulted here; the extended fields arrive afterwards through
        /// ReadExtendedValue.
        /// </summary>
        protected override ILampDataTextContainer CreateNewExtendedValue(IBinaryReader reader)
        {
            return CreateEmpty();
        }

        protected override void ReadExtendedValue(ILampDataTextContainer container, IBinaryReader reader)
        {
            container.LoadExtended(reader);
        }
    }
}
