/*
 * On Tab, selects the UIInput after the first selected one in registration order, wrapping to the
 * first. AddInput ignores duplicates.
 */
using UnityEngine;
using System.Collections.Generic;

public class fcUIInputUsingTebKey : MonoBehaviour
{
	private List< UIInput > _list_input = new List<UIInput>();

	public void AddInput( UIInput input )
	{
        if( _list_input.Contains( input ) == false )
        {
		    _list_input.Add( input );
        }
	}

	void Update()
	{
		if( Input.GetKeyDown( KeyCode.Tab ) ) 
		{
			// If no registered input is selected, Tab does nothing.
			for( int i = 0; i < _list_input.Count; ++i )
			{
				if( _list_input[ i ].isSelected )
				{
					if( i + 1 < _list_input.Count )
					{
						_list_input[ i + 1 ].isSelected = true;
					}
					else
					{
						_list_input[ 0 ].isSelected = true;
					}

					break;
				}
			}
		}
	}
}
