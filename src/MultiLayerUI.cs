/*
 * Passes toggle values on to EasyTouch: auto-select, auto-update of the picked object, and whether
 * layers 8, 9 and 10 are in the 3D pickable mask. Each layer handler reads the current mask and
 * writes it back.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch ;

public class MultiLayerUI : MonoBehaviour {
	
	public void SetAutoSelect( bool value){
		EasyTouch.SetEnableAutoSelect(value);
	}
	
	public void SetAutoUpdate( bool value){
		EasyTouch.SetAutoUpdatePickedObject( value);
	}
	
	public void Layer1( bool value){
		LayerMask layerMask = EasyTouch.Get3DPickableLayer();
		if (value){
			// add layer		
			layerMask |= 1 << 8;
		}
		else
		{
			// The two complements clear only bit 8 (256), because ~(~M | 256) equals M & ~256. For
			// example, a mask of 257 becomes 1 and every other layer keeps its state.
			layerMask =~ layerMask;
			layerMask =~ (layerMask | 256);
		}
		EasyTouch.Set3DPickableLayer( layerMask);
	}
	
	public void Layer2( bool value){
		LayerMask layerMask = EasyTouch.Get3DPickableLayer();
		if (value){
			// add layer		
			layerMask |= 1 << 9;
		}
		else
		{
			// The same complement pair clears only bit 9 (512).
			layerMask =~ layerMask;
			layerMask =~ (layerMask | 512);
		}
		EasyTouch.Set3DPickableLayer( layerMask);
	}
	
	public void Layer3( bool value){
		LayerMask layerMask = EasyTouch.Get3DPickableLayer();
		if (value){
			// add layer		
			layerMask |= 1 << 10;
		}
		else
		{
			// The same complement pair clears only bit 10 (1024).
			layerMask =~ layerMask;
			layerMask =~ (layerMask | 1024);
		}
		EasyTouch.Set3DPickableLayer( layerMask);
	}
}
