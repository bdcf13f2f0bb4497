/*
 * Holds chat helpers: a test for any character in the range U+4E00 to U+9FA5, and a list builder
 * that returns a new empty list.
 */
using System.Collections.Generic;
using CommonUI.Display.Text;
using System.Text.RegularExpressions;

public class ChatData
{


    public ChatData()
    {

    }

   

    private bool CheckStringChinese(string str)
    {
        return Regex.IsMatch(str, @"[\u4e00-\u9fa5]");
    }


    public  List<AttributedString> getListCityLB(ChatRecord cc)
    {
        List<AttributedString> list = new List<AttributedString>();
        return list;
    }


}
