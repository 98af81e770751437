/*
 * Swaps the sprite on this object's SpriteRenderer between frames of a dog sprite sheet, and
 * passes animation events on to the Dog component on the parent object. Start caches the parent
 * Dog, this renderer and the sibling "effect" renderer, then asks Util.getBaseDogSprite for the
 * sheet, which arrives later through a callback. Each anime* method picks a frame index from
 * whether the dog is DOG_SIZE_L and, for other sizes, from its element. Most of them first check
 * that spriteAnime has arrived and that the dog is still alive. The parent* methods hold no state
 * and only call into Dog.
 */
using UnityEngine;

//--
//
// アニメーション処理を行うクラス
// 
//--

public class DogAnimation : MonoBehaviour {

	//　メンバ
	private SpriteRenderer	sRenderer;
    private SpriteRenderer  effectRenderer;
	private Sprite[]		spriteAnime;
	private Dog				dog;

	// Use this for initialization
	void Start () {
		dog = transform.parent.gameObject.GetComponent<Dog>();
		sRenderer = GetComponent<SpriteRenderer>();
        // The effect renderer is found on a sibling named "effect" under the same parent, so the
        // hierarchy must contain that child or the chained lookup throws.
        effectRenderer = transform.parent.FindChild("effect").gameObject.GetComponent<SpriteRenderer>();

        // Dogのアニメーションを読み込み
        Util.getBaseDogSprite(dog.dogID, (spriteList) => {
            spriteAnime = spriteList as Sprite[];
			if(dog.size == DogSizeConst.DOG_SIZE_L){
				// Only large dogs get the effect overlay, and it always uses frame 15 of their
				// sheet.
				effectRenderer.sprite = spriteAnime[15];
			}
		});
		// This runs right after the load request, so a large dog only shows frame 0 here if the
		// callback has already filled spriteAnime.
		animeIdle();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	// アニメーション：待機
	void animeIdle(){
		if( dog.size != DogSizeConst.DOG_SIZE_L )
		{
			// The idle frame for smaller dogs follows the element: element 1 gives index 0 and
			// element 2 gives index 1, so the sheet keeps one idle frame per element from index 0.
			sRenderer.sprite = spriteAnime[ (int)dog.element - 1 ];
		}
		else if( dog.isSurvive && spriteAnime != null )
		{
			sRenderer.sprite = spriteAnime[  0 ];
		}
	}

	// アニメーション：耳を下げる
	void animeEarDown(){
		if( dog.isSurvive && spriteAnime != null && dog.size == DogSizeConst.DOG_SIZE_L )
		{
			sRenderer.sprite = spriteAnime[ 1 ];
		}
	}

	// アニメーション：まばたき1
	void animeEyeHalf(){
		if( dog.isSurvive && spriteAnime != null && dog.size == DogSizeConst.DOG_SIZE_L )
		{
			sRenderer.sprite = spriteAnime[ 2 ];
		}
	}

	// アニメーション：まばたき2
	void animeEyeClose(){
		if( dog.isSurvive && spriteAnime != null && dog.size == DogSizeConst.DOG_SIZE_L )
		{
			sRenderer.sprite = spriteAnime[ 3 ];
		}
	}

	// アニメーション：攻撃中
	void animeAttack(){
		if( spriteAnime != null && dog.size == DogSizeConst.DOG_SIZE_L ){
			sRenderer.sprite = spriteAnime[ 5 ];
		}
	}

	// アニメーション：ダメージ
	void animeDamage(){
		if( dog.isSurvive && spriteAnime != null ){
			if( dog.size == DogSizeConst.DOG_SIZE_L ){
				sRenderer.sprite = spriteAnime[ 6 ];
			}else{
				// Smaller dogs use a damage frame five slots after their idle frame: element 1
				// gives index 5 and element 3 gives index 7.
				sRenderer.sprite = spriteAnime[ (int)dog.element - 1 + 5 ];			
			}
		}
	}

	// アニメーション：逃げる前にビックリする
	void animeEscapeSurprise()
	{
		if( spriteAnime != null )
		{
			// Large sheets hold the escape frames at 8, 9 and 10, and smaller sheets hold them two
			// slots later, at 10, 11 and 12.
			if( dog.size == DogSizeConst.DOG_SIZE_L ){
				sRenderer.sprite = spriteAnime[ 8 ];
			}else{
				sRenderer.sprite = spriteAnime[ 10 ];
			}
		}
	}

    // アニメーション：逃げるモーション1
    void animeEscape1()
    {
        if (spriteAnime != null)
        {
            if( dog.size == DogSizeConst.DOG_SIZE_L ){
                sRenderer.sprite = spriteAnime[ 9 ];
            }else{
                sRenderer.sprite = spriteAnime[ 11 ];
            }
        }
    }

    // アニメーション：逃げるモーション
    void animeEscape2()
    {
        if (spriteAnime != null)
        {
			if( dog.size == DogSizeConst.DOG_SIZE_L ){
            	sRenderer.sprite = spriteAnime[ 10 ];
			}else{
				sRenderer.sprite = spriteAnime[ 12 ];
			}
        }
    }



	// Animationの監視イベント
    // 親の情報を処理するためのメソッド

	// 攻撃イベント
	void parentAttack(){
		// Forwards to attack on the parent Dog, because this sprite object keeps no battle state
		// of its own.
		dog.attack();
	}

	// ダメージ終了イベント
	void parentDamageFinish()
	{
		dog.damageFinish();
	}

}
