/*
 * Plain holder with the same buff fields as BuffProp, but with no parsing.
 */
using Talnenia.Net;



public class GameBuff
{
    //buff
    public int buffID    ;
    public string  buffName  ;
    public string buffIcon  ;
    public byte buffQul  ;
    public byte costType ;
    public int price;
    public string bufferDesc;
}
