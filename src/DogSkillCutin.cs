/*
 * Plays a skill cut-in for one Dog. It shows a character image, writes the skill name into a
 * separately spawned label and plays a sound, and animeFinish later applies the skill and removes
 * everything. The static Instantiate has to be used, so that setDog runs before Start reads the
 * dog. Awake runs before setDog and does only lookups that need no dog. Cats, marked by isCat, get
 * their image and voice through an ID offset by 50000.
 */
using UnityEngine;

//--
//
// スキル発動カットインを管理するクラス
//
//--

public class DogSkillCutin : MonoBehaviour
{

    public GameObject labelPrefab;      // 名称ラベル

    private UILabel label;              // 名称ラベルのスクリプト
    private BattleMain bm;              // バトル全体管理スクリプト
    private Transform cutIn;            // カットイン部分
    private SpriteRenderer unitRenderer;// カットイン部分のレンダラ

    private Dog _dog;
    public void setDog(Dog dog) { _dog = dog; }

    public Dog dog { get { return _dog; } }

    /// <summary>
    /// Unity runs Awake inside the Instantiate call, before setDog, so dog is still null during
    /// Awake; Start runs later, after it is set.
    /// </summary>
    public static GameObject Instantiate( GameObject prefab, Dog dog )
    {
        GameObject o = Instantiate( prefab ) as GameObject;
        DogSkillCutin spawn = o.transform.gameObject.GetComponent<DogSkillCutin>();
        spawn.setDog( dog );

        return o;
    }

    void Awake()
    {
        bm = GameObject.Find("battleMain").GetComponent<BattleMain>();

        // The name label is placed under "Panel" and not under this cut-in, so animeFinish has to
        // destroy it separately.
        GameObject obj = Instantiate(labelPrefab) as GameObject;
        obj.transform.parent = GameObject.Find("Panel").transform;
        label = obj.transform.FindChild("Label").GetComponent<UILabel>();
        cutIn = transform.FindChild("dogCutin");
        unitRenderer = cutIn.GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        if( !dog.isCat )
        {
            // Non-cat dogs that are not DOG_SIZE_L keep whatever sprite and scale the prefab
            // already has.
            if(_dog.size == DogSizeConst.DOG_SIZE_L){
                cutIn.localScale = new Vector3(1, 1, 0);

                // 犬全体画像
                Util.getDogUnitSprite(_dog.dogID, (Sprite obj) => {
                    unitRenderer.sprite = obj;
                });
            }
        }
        else
        {
            // 猫スキルをする際の猫スキルカットイン画像
            Util.getSkillCutinSprite(_dog.dogID - 50000, (Sprite obj) => {
                unitRenderer.sprite = obj;
            });
        }

        // [スキル名]
        label.text = _dog.skillStatus.skillName;

        // スキル名SE
        if (!dog.isCat)
        {
            UtilSound.playVolumeSE(SEConst.SE_DOG);
        }
        else
        {
            // 猫スキルは攻撃ボイスを再生
            UtilSound.playVolumeVoice(VoiceConst.VOICE_ATTACK, dog.dogID - 50000, 0, false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void animeFinish()
    {
        // The skill is applied first, then the battle labels and characters are shown again, and
        // only then are the objects destroyed.
        dog.useSkill();

        //  ラベル出現
        bm.setLabelVisible(true);

        //  キャラ出現
        bm.setCharaActive(true, true);

        // label is the "Label" child of the spawned prefab, so destroying its parent removes the
        // whole spawned label object.
        Destroy(label.transform.parent.gameObject);
        Destroy(this.gameObject);
    }
}
