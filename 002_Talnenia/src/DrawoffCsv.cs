/// <summary>
/// 奖池
/// </summary>
public class DrawoffCsv : DrawoffCsvRaw	{
	/// <summary>
	/// Holds the first two key,value pairs: slots 0-1 are the first item and its count, slots 2-3
	/// the second pair. Slots stay 0 when fewer pairs exist.
	/// </summary>
	private int[] drawoffItems = new int[4];	//物品id,产出数目,内存编号数目
	private bool isFirst = true;
	
	public DrawoffCsv () {}
	
	
	public int GetDrawoffSort(){
		return this.drawoffSort;
	}
	/// <summary>
	/// 获取物品
	/// </summary>
	/// <returns>
	/// The drawoff item.
	/// </returns>
	public int[] GetDrawoffItem(){	
		return this.drawoffItems;
	}
	/// <summary>
	/// 获取物品键值
	/// </summary>
	/// <returns>
	/// The drawoff item by key.
	/// </returns>
	public int GetDrawoffKey(){	
		return this.drawoffItems[0];
	}
	/// <summary>
	/// 获取物品数目
	/// </summary>
	/// <returns>
	/// The drawoff item by value.
	/// </returns>
	public int GetDrawoffNum(){	
		return this.drawoffItems[1];
	}
	/// <summary>
	/// 获取内存编号键值
	/// </summary>
	/// <returns>
	/// The stone key.
	/// </returns>
	public int GetStoneKey(){	
		// Returns the key of the second pair in drawoffItem.
		return this.drawoffItems[2];
	}
	/// <summary>
	/// 是否展示特效按钮
	/// </summary>
	/// <returns>
	/// The effect.
	/// </returns>
	public bool isShowEffect(){	
		// A non-null effect counts, even an empty string. Type 3 always shows the button.
		if(this.drawoffEffect!=null||this.drawoffType==3){
			return true;
		}
		return false;
	}
	public void init ()
	{
		// Example: "a,1;b,2;c,3" gives {a,1,b,2}. Parsing stops once four slots are full, and row
		// 20400014 stores nothing.
		if(isFirst){
			int i = 0;
			//取物品键值对
			foreach(string item in this.drawoffItem.Split(';')){
				string[] itemKV = item.Split(',');	
				if(this.drawoffId!=20400014){	//去除神秘商店的限制
					if(i > 4||i+1>4){
						break;
					}
					//取物品键值
					this.drawoffItems[i] = int.Parse(itemKV[0]);
					this.drawoffItems[i+1] = int.Parse(itemKV[1]);
					i+= 2 ;
				}
			}
			isFirst = false;
		}
	}
}
