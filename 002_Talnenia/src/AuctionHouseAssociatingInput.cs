/*
 * Drives the suggestion dropdown under the auction search box. The constructor takes the
 * dropdown's root node, reads the auction search dictionary from ItemManager, and binds one text
 * button per child of the Cvs_searchresult canvas. ShowResult finds the dictionary entries whose
 * auctionSearchText contains the keyword and orders them by match position, then by key. It fills
 * the buttons in that order and reports every match as one comma-joined string through
 * OnSearchResultClick with an empty name. Clicking a button reports that button's text and result
 * and hides the dropdown, and clicking the empty area only hides it.
 */
using System.Collections.Generic;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.UI;

public class AuctionHouseAssociatingInput
{
    private UECanvas mRoot;

    private UECanvas mCsvSearchResult;
    private UETextButton[] mBtnResult;
    private List<Dict> mSearchResult;
    /// <summary>
    /// Receives (display text, result) for a button click, or (empty string, comma-joined results)
    /// after each search that finds something.
    /// </summary>
    public SearchResultClickHandler OnSearchResultClick;

    public class Dict {
        public int key;
        public short value;
    }

    private ADictionary<int, AuctionSearchCsv> mAuctionSearchDict;

    public AuctionHouseAssociatingInput(CommonUI.Node.DisplayNode mRoot) {

        this.mRoot = mRoot as UECanvas;
        mAuctionSearchDict = ItemManager.getInstance.auctionSearchDict;
        FindCompment();
    }

    private void FindCompment()
    {
        mRoot.OnTouchClick = OnAreaTouchClick;
        mRoot.Enable = true;
        mCsvSearchResult = mRoot.GetUI("Cvs_searchresult") as UECanvas;
        // There are as many buttons as the result canvas has children, and they are looked up by
        // 1-based names: Btn_result1, Btn_result2 and so on.
        mBtnResult = new UETextButton[(int)mCsvSearchResult.NumChildren];
        for(int i=0;i<mBtnResult.Length;i++)
        {
            mBtnResult[i] = mRoot.GetUI("Btn_result" + (i + 1)) as UETextButton;
            mBtnResult[i].OnTouchClick = OnResultClick;
        }
       
    }

    public delegate void SearchResultClickHandler(string rlt, object result);

    //点击空白处
    private void OnAreaTouchClick(CommonUI.Node.DisplayNode sender)
    {
        Hidden();
    }

    private void OnResultClick(CommonUI.Node.DisplayNode sender)
    {
        UETextButton btn = sender as UETextButton;
        // Name and UserData were set to the entry's search text and search result in ShowResult.
        OnSearchResultClick(btn.Name, btn.UserData);
        Hidden();
    }

    //显示搜索框
    public void ShowResult(string keyword)
    {
        // Hides every button first so that suggestions left over from the previous keyword do not
        // stay visible.
        ResetResult();
        List<string> searchResult = new List<string>();
        mSearchResult = GetSortSearchResult(keyword);
        foreach (Dict dict in mSearchResult)
        {
            Debuger.Log(dict.key + "   " + dict.value);
        }
        // Every match goes into the joined result, but only as many as there are buttons get one:
        // with 7 matches and 5 buttons, 5 are shown and all 7 are reported.
        for (int i = 0; i < mSearchResult.Count; i++)
        {
            int key = mSearchResult[i].key;
            searchResult.Add(mAuctionSearchDict[key].auctionSearchResult);
            if (i < mBtnResult.Length)
            {
                mBtnResult[i].SetButtonText(mAuctionSearchDict[key].auctionSearchText);
                mBtnResult[i].Name = mAuctionSearchDict[key].auctionSearchText;
                mBtnResult[i].UserData = mAuctionSearchDict[key].auctionSearchResult;
                mBtnResult[i].Visible = true;
            }
       }
        if (searchResult.Count > 0)
        {
            Show();
            // Runs as soon as matches exist; an empty name tells the handler this is the full list
            // rather than a clicked button.
            OnResultListClick(searchResult);
        }
        else {
            Hidden();
        }
    }

    //重置
    private void ResetResult()
    {
        for (int i = 0; i < mBtnResult.Length; i++)
        {
            mBtnResult[i].Visible = false;
        }
    }

    //搜索关键字
    private void OnResultListClick(List<string> list)
    {
        // For ["a","b","c"] the result is "a,b,c", and a single item gets no comma.
        string result=string.Empty;
        for(int i=0;i<list.Count;i++)
        {
            if (i == list.Count - 1)
            {
                result += list[i];
            }
            else {
                result = result + list[i] + ",";
            }
        }
        OnSearchResultClick(string.Empty, result);
    }
    
    //隐藏搜索框
    public void Hidden()
    {
        mRoot.Visible = false;
    }

    //显示搜索框
    public void Show()
    {
        mRoot.Visible = true;
    }

    //获取搜索框根节点
    public UECanvas GetRoot()
    {
        return mRoot;
    }

    //获取排序后的搜索结果
    private List<Dict> GetSortSearchResult(string keyword)
    {
        List<Dict> list = new List<Dict>();
        // A null or empty keyword gives no matches, so ShowResult hides the dropdown.
        if( string.IsNullOrEmpty(keyword))return list;
        foreach (var item in mAuctionSearchDict)
        {
            // The match position is where the keyword first appears in the entry's search text,
            // stored as a short.
            short index = (short)item.Value.auctionSearchText.IndexOf(keyword);
            if (index != -1)
            {
                Dict dict = new Dict();
                dict.key = item.Key;
                dict.value = index;
                list.Add(dict);
            }
        }
        list.Sort(compare);
        return list;
    }

    // 匹配位置靠前的排在前面
    // 匹配位置相同的，按ID排序
    private int compare(Dict a,Dict b) {
        if (a.value < b.value)
        {
            return -1;
        }
        else if (a.value > b.value)
        {
            return 1;
        }
        else {
            if (a.key < b.key)
            {
                return -1;
            }
            else if (a.key > b.key)
            {
                return 1;
            }
        }
        return 0;
    }

    public void Dispose()
    {
        mSearchResult = null;
        OnSearchResultClick = null;
    }
}
