/// <summary>
/// One saved equipment entry: an item ID and the slot it sits in.
/// </summary>
[System.Serializable]
public class EquipmentData
{
    public int ItemID;
    public EquipmentSlot equipmentSlot;
}
