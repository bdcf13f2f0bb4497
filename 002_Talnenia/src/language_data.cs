/// <summary>
/// Returns column 1 of the first row whose column 0 equals key, starting at row 1 to skip headers.
/// Returns an empty string otherwise.
/// </summary>
public class language_data : data_base
{
    
	public language_data(string mutilline)
        :base(mutilline)
	{}
	public string getData(string key)
    {
        for (int i = 1; i < _row; ++i )
        {
            if (_format_table[i][0] == key)
            {
                return _format_table[i][1];
            }
        }
        return string.Empty;
    }//  end   getData
}
