/*
 * Debug panel: KillEnemy asks ItemService for a drop for the id typed into enemyId, then writes
 * fixed gold and EXP, random HP and stamina, and each random box's item and amount into txtResult.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestItemSystem : MonoBehaviour
{
    public InputField enemyId;
    public Text txtResult;
    public void KillEnemy()
    {
        var drop = GM.Service<ItemService>().Drop(enemyId.text);
        string str = string.Empty;
        str += string.Format("*Fixed:\n- Gold: {0} \n- EXP: {1}\n\n", drop.Gold, drop.EXP);
        str += string.Format("*Random:\n- HP: {0} \n- STA: {1}\n\n", drop.HP, drop.Stamina);
        str += string.Format("*Random Box:\n");
        foreach (var groupId in drop.Groups)
        {
            str += string.Format(" - Box {0} - Item: {1}, Amount: {2}\n", groupId.GroupId, groupId.ItemId, groupId.Amount);
        }

        txtResult.text = str;
    }
}
