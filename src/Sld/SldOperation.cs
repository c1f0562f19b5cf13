/*
 * Describes one operation attached to an SldProduct and stores it as a fixed binary record: an
 * Int32 article id followed by the operation type enum, read back in the same order.
 */
using M3DToolBox.Abstract.System;
using M3DToolBox.Extensions;
using UnifiedLuminaireDataTools.Abstract.Sld;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Sld;

public class SldOperation : ItemBase, ISldOperation
{
    public ISldProduct Parent { get; set; }
    public int ArticleId { get; set; }
    public SldOperationType OperationType { get; set; }
    public SldOperationStatus OperationStatus { get; set; }

    /// <summary>
    /// A new operation starts with article id 0 and both enums Undefined until Load or the caller
    /// sets them.
    /// </summary>
    public SldOperation()
    {
        ArticleId = 0;
        OperationType = SldOperationType.Undefined;
        OperationStatus = SldOperationStatus.Undefined;
    }

    public SldOperation(ISldProduct parent) : this()
    {
        Parent = parent;
    }

    public override void Load(IBinaryReader reader)
    {
        ArticleId = reader.ReadInt32();
        OperationType = reader.ReadEnum<SldOperationType>();
    }

    public override void Save(IBinaryWriter writer)
    {
        writer.Write(ArticleId);
        writer.WriteEnum(OperationType);
    }
}
