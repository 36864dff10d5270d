using System.Collections.Generic;
using System;


/// <summary>
/// 데이터 컬럼 요소 클래스.
/// </summary>
public class fcDataElement
{
	public int				m_Key	= 0;//	키.
	/// <summary>
	/// Holds the boxed cell value; fcDataSheet.GetData casts it straight to the requested type.
	/// </summary>
	public System.Object	m_Data	= new System.Object();	//	데이터.
}


//	데이터 컬럼 리스트 클래스.
public class fcDataColum
{
	public fcE_DATA_TYPE						m_DataType;		//	데이터 타입.
	public string							m_strName;		//	이름.
	public Dictionary<int, fcDataElement>	m_DataList		= new Dictionary<int, fcDataElement>();	//	요소 리스트.


	/// <summary>
	/// 메타데이터 가져오기.
	/// </summary>
	/// <param name="key"></param>
	/// <returns></returns>
	public fcDataElement GetData( int key )
	{
		fcDataElement Data;
		if ( m_DataList.TryGetValue( key, out Data ) == true )
			return Data;

		return null;
	}


	/// <summary>
	/// 데이터 추가하기.
	/// </summary>
	/// <param name="data"></param>
	public void AddData( fcDataElement data )
	{
		// Duplicate keys are ignored, so the first element stored under a key wins.
		if ( GetData( data.m_Key ) == null )
			m_DataList.Add( data.m_Key, data );		
	}
}


//	데이터 시트 클래스.
public class fcDataSheet
{
	public string							m_strName;		//	이름.
	public Dictionary<string, fcDataColum>	m_ColumList		= new Dictionary<string, fcDataColum>();	//	컬럼 리스트.
	
	private int								_iDataCount		= 0;				//	데이터 카운트.
	private int								_iDataKey		= 0;				//	키.
	private int								_iDataIndex		= -1;	//	데이터 인덱스.
	private List<int>						_key_list		= new List<int>();				//	키 리스트.

	public int p_iDataKey		{ set { _iDataKey = value; } }
	public int p_data_count		{ get{ return _iDataCount; } }
	

	/// <summary>
	/// 컬럼에 있는 데이터 갯수만큼 반복하도록 한다.
	/// </summary>
	public void Begin()
	{
		_key_list.Clear();

		// Keys and row count come from the first column only, so every column is assumed to hold
		// the same rows.
		foreach ( fcDataColum datacolumn in m_ColumList.Values )
		{
			foreach ( fcDataElement dataElement in datacolumn.m_DataList.Values )
				_key_list.Add( dataElement.m_Key );

			_iDataCount = datacolumn.m_DataList.Count;
			break;
		}

		// Begin must be called before Next, or Next returns false while the index is still -1.
		_iDataIndex = 0;
	}


	/// <summary>
	/// 다음 데이터를 반환한다.
	/// </summary>
	/// <returns></returns>
	public bool Next()
	{
		if ( _iDataIndex >= _iDataCount )
			return false;

		// Sets the current row key that later GetData calls read from.
		_iDataKey = _key_list[ _iDataIndex++ ];
		return true;
	}


	/// <summary>
	/// 컬럼정보 찾기.
	/// </summary>
	/// <param name="colum_name"></param>
	/// <returns></returns>
	public fcDataColum GetColum( string colum_name )
	{
		fcDataColum Colum;
		if ( m_ColumList.TryGetValue( colum_name, out Colum ) == true )
			return Colum;

		return null;
	}


	/// <summary>
	/// 컬럼 추가하기.
	/// </summary>
	/// <param name="colum"></param>
	public void AddColum( fcDataColum colum )
	{
		// Duplicate column names are ignored, so the first column added wins.
		if ( GetColum( colum.m_strName ) == null )
			m_ColumList.Add( colum.m_strName, colum );
	}


	/// <summary>
	/// 컬럼명으로 해당 데이터를 찾아 가져온다.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="strName"></param>
	/// <param name="dataValue"></param>
	/// <param name="bTrans"></param>
	/// <returns></returns>
	public bool GetData<T>( string strName, ref T dataValue, bool bTrans = false )
	{
		fcDataColum datacolumn = GetColum( strName );
		if ( datacolumn == null )
		{
			return false;
		}

		// Translated columns can be read only with bTrans and plain columns only without it; a
		// mismatch returns false.
		if ( bTrans )
		{
			if ( datacolumn.m_DataType != fcE_DATA_TYPE.STRINGTRANS )
				return false;
		}
		else
		{
			if ( datacolumn.m_DataType == fcE_DATA_TYPE.STRINGTRANS )
				return false;
		}

		fcDataElement elementdata = datacolumn.GetData( _iDataKey );
		if ( elementdata == null )
		{
			// A translated cell missing from this row yields an empty string and still succeeds;
			// this cast needs T to be string.
			if ( bTrans )
			{
				System.Object ss = string.Empty;
				dataValue = (T)ss;
				return true;
			}

			return false;
		}

		System.Object obj = elementdata.m_Data;
		try
		{
			// A stored type that differs from T returns false instead of throwing.
			dataValue = (T)obj;
		}
		catch ( Exception )
		{
			return false;
		}

		return true;
	}
}
