/// <summary>
/// 보상 하나: 아이템과 수량.
/// </summary>
public class fcRewardData
{
	public fcDataInfoItem	_data_item;
	public long				_count;
}
