/*
 * Sets the main texture of the attached renderer's material once at start from the static
 * CharacterSelectMgr.characterNumber. Numbers 1 to 10 map in order to the enum values, and each
 * enum value then takes the _texture slot one below its number.
 */
using UnityEngine;

public class MaterialSet : MonoBehaviour {


	enum CHARACTER{
		SKY,UNIVERSE,DEADLOX,HUSKY,SSUNDEE,JEROME,BAJAN,MONKEY,LION,DECEPT
	}
	/// <summary>
	/// Defaults to the first enum value, so a number outside 1 to 10 leaves it there and gives
	/// texture slot 0.
	/// </summary>
	CHARACTER characterSet;

	Material mat;
	public Texture[] _texture;

	void Start () {
		// Renderer.material returns this renderer's own material instance, so other objects
		// sharing the material keep their texture.
		mat=this.transform.renderer.material;

		if(CharacterSelectMgr.characterNumber == 1){
			characterSet = CHARACTER.SKY;
		}
		if(CharacterSelectMgr.characterNumber == 2){
			characterSet = CHARACTER.UNIVERSE;
		}
		if(CharacterSelectMgr.characterNumber == 3){
			characterSet = CHARACTER.DEADLOX;
		}
		if(CharacterSelectMgr.characterNumber == 4){
			characterSet = CHARACTER.HUSKY;
		}
		if(CharacterSelectMgr.characterNumber == 5){
			characterSet = CHARACTER.SSUNDEE;
		}
		if(CharacterSelectMgr.characterNumber == 6){
			characterSet = CHARACTER.JEROME;
		}
		if(CharacterSelectMgr.characterNumber == 7){
			characterSet = CHARACTER.BAJAN;
		}
		if(CharacterSelectMgr.characterNumber == 8){
			characterSet = CHARACTER.MONKEY;
		}
		if(CharacterSelectMgr.characterNumber == 9){
			characterSet = CHARACTER.LION;
		}
		if(CharacterSelectMgr.characterNumber == 10){
			characterSet = CHARACTER.DECEPT;
		}
		
		// Example: characterNumber 4 picks the fourth enum value and _texture[3]; the last case
		// reads slot 9, so the array needs ten entries.
		switch(characterSet){
		case CHARACTER.SKY:
			mat.mainTexture = _texture[0];	
			break;
		case CHARACTER.UNIVERSE:
			mat.mainTexture = _texture[1];
			break;
		case CHARACTER.DEADLOX:
			mat.mainTexture = _texture[2];
			break;
		case CHARACTER.HUSKY:
			mat.mainTexture = _texture[3];
			break;
		case CHARACTER.SSUNDEE:
			mat.mainTexture = _texture[4];
			break;
		case CHARACTER.JEROME:
			mat.mainTexture = _texture[5];
			break;
		case CHARACTER.BAJAN:
			mat.mainTexture = _texture[6];
			break;
		case CHARACTER.MONKEY:
			mat.mainTexture = _texture[7];
			break;
		case CHARACTER.LION:
			mat.mainTexture = _texture[8];
			break;
		case CHARACTER.DECEPT:
			mat.mainTexture = _texture[9];
			break;
		}
	}
}
