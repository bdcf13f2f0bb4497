/*
 * Declares an empty data class and a selection-type enum whose only member is PVE.
 */
using CommonLang;

public class BattleSelectData
{
    public BattleSelectData()
    {

    }
}

public class BattleSelectEnum {

    public enum BattleSelectType { 
        PVE,
    }

}
