/*
 * Maps text keys to user property containers on top of TextDictionaryBase. It supplies an empty
 * container for new entries and reads each stored value by creating a container and letting it
 * load its own fields.
 */
using System;
using System.Runtime.Serialization;
using M3DToolBox.Abstract.System;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.UserProperty;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.UserProperty;

[Serializable]
public class UserProperty : TextDictionaryBase<IUserPropertyContainer>, IUserProperty
{
    public UserProperty()
    {
    }

    protected UserProperty(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    protected override IUserPropertyContainer CreateEmpty()
    {
        return new UserPropertyContainer();
    }

    protected override IUserPropertyContainer ReadValue(IBinaryReader reader)
    {
        var item = new UserPropertyContainer();

        item.Load(reader);

        return item;
    }
}
