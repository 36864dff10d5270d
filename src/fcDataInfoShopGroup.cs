/// <summary>
/// 상점(또는 ADS) 그룹 정보 클래스.
/// </summary>
public class fcDataInfoShopGroup : fcDataInfoBase
{
	private fcE_Shop_Identifier		_identifier;	//	상점(또는 ADS) 그룹 분류.
	private int						_sort			= 0;	//	리스트 정렬 순서.
	/// <summary>
	/// When this is false, DoAfterLoad in every shop entry of this group sets that entry inactive.
	/// </summary>
	private bool					_is_active		= false;	//	분류 그룹이 활성화 되어 있는지.


	public fcE_Shop_Identifier		p_identifier	{ get{ return _identifier; } }
	public int	p_sort	{ get{ return _sort; } }
	public bool p_is_active	{ get{ return _is_active; } }






#region Base Method
	/// <summary>
	/// Shop.csv 파일의 데이터를 가져온다.
	/// </summary>
	/// <param name="dataSheet"></param>
	/// <returns></returns>
	public override bool Load( fcDataSheet dataSheet )
	{
		if ( base.Load( dataSheet ) == false )		return	false;

		string strDataType = string.Empty;
		if ( dataSheet.GetData( "Identifier", ref strDataType ) == false )		return	false;
		_identifier = fcDataEnumType<fcE_Shop_Identifier>.Convert( strDataType );

		if ( dataSheet.GetData( "Sort", ref _sort ) == false )					return	false;
		if ( dataSheet.GetData( "Active", ref _is_active ) == false )			return	false;

		return true;
	}


	//	로드.
	public override bool Load_Trans( fcDataSheet dataSheet, bool load_text = true )
	{
		// Only the name is translated for a group.
		Load_Trans_String( dataSheet, "Name", ref _name_key, ref _name, load_text );
		return true;
	}

	//	로드 후 처리
	public override bool DoAfterLoad()
	{
		// Groups have no links to resolve after loading.
		return true;
	}
#endregion
}
