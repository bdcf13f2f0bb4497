/*
 * Declares an empty rule class with only a parameterless constructor.
 */
using CommonLang;

public class BattleSelectRule {
    public BattleSelectRule() { }
}
