/*
 * Reads webcam frames while the screen is touched or the mouse is held, and reports colour counts
 * and how closely the frame matches a black-and-white template. Start asks for camera permission
 * and starts the feed. On each qualifying frame, Update recreates texTwo and texColor, then calls
 * ChangeToGray, FormationOfTwoValues and searchMatching in that order. The first writes grayscale
 * into texTwo. The second turns it into black and white and fills scoreArray and texColor from
 * grid pixels. The third compares texTwo with the template and sets limitPoint. Update then
 * uploads both textures and prints the counts and match ratio.
 */
using System.Collections;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

//画像検索

public class LoadImage : MonoBehaviour {

	// スコアを登録する配列添え字定数（RGBで判定するときの）
	public const int SCORE_WHITE = 0;
	public const int SCORE_BLACK = 1;
	public const int SCORE_GRAY = 2;
	public const int SCORE_ORANGE = 3;
	public const int SCORE_BROWN = 4;
	public const int SCORE_RED = 5;
	public const int SCORE_BLUE = 6;
	public const int SCORE_YELLOW = 7;
	public const int SCORE_GREEN = 8;

	public int[] scoreArray;

	public GameObject cubeTwo;
	public GameObject cubeColor;
	public GameObject planeTmp;
	public GUIText guiTxt;

	private WebCamTexture webcamTexture;
	private float	average;

	int	limitPoint;

	Texture2D texTwo;
	Texture2D texColor;
		
	Texture2D texTmp;

	IEnumerator Start ()
	{
		// Nine slots, one per SCORE_ index 0..8.
		scoreArray = new int[9];
		yield return Application.RequestUserAuthorization (UserAuthorization.WebCam);
		if (Application.HasUserAuthorization (UserAuthorization.WebCam)) {
			WebCamDevice[] devices = WebCamTexture.devices;
			
			if (devices.Length > 0) {	
				// 320x240 at 12 fps is only a request; everything later reads the size from the
				// texture itself.
				webcamTexture = new WebCamTexture ( 320, 240, 12);
				renderer.material.mainTexture = webcamTexture;
				webcamTexture.Play ();
			} else {
				Debug.LogError ("Webカメラが検出できませんでした。");
			}
		}
	}
	
	void Update ()
	{
		// True for one finger that has just touched or is moving, or, when there is not exactly
		// one touch, while the left mouse button is held. So the analysis reruns every frame
		// during a press.
		if (	( Input.touchCount == 1                 //タッチした指が１本の場合　（シングルタップ）
				  && (   Input.touches[0].phase == TouchPhase.Began    //指がスクリーンに触れたとき
				      || Input.touches[0].phase == TouchPhase.Moved    //指がスクリーンに触った状態を維持したとき
				     )
				)
			||  ( Input.touchCount != 1 && Input.GetMouseButton(0 ) ) )	//マウスの左ボタンを押したとき（エディタから動作テストをする際はこのif文を経由します）
		{

			// ヒストグラム（色集計）の初期化
			for( int i =0 ; i < scoreArray.Length ; i++ ) {
				scoreArray[i] = 0;
			}
			
			if (webcamTexture == null) {
				return;
			}
			if (texTwo != null) {
				// Destroying the previous frame's textures before allocating new ones keeps only
				// one pair alive at a time.
				Destroy (texTwo);
				Destroy (texColor);
			}

			//Textureの生成
			texTwo = new  Texture2D( webcamTexture.width,  webcamTexture.height); //画像作成処理で利用する
			texColor = new  Texture2D(webcamTexture.width,  webcamTexture.height); //画像作成処理で利用する

			texTmp = (Texture2D)planeTmp.renderer.material.mainTexture;
			
			//２値化画像の生成（パターンマッチングで利用する）
			ChangeToGray ();
			FormationOfTwoValues ();
			
			//パターンマッチング
			int searchPoint = searchMatching () ;
			
			//Texture2DのApply()関数は、どのような変更を加えても、もう一度呼び出さない限り反映されません。
			texTwo.Apply ();
			cubeTwo.renderer.material.mainTexture = texTwo;
			
			//色判定画像の反映
			texColor.Apply ();
			cubeColor.renderer.material.mainTexture = texColor;
			

			// 検査 ここから　（どういう色になっているか判定されているか表示）

			int counter = 0; 
			// The names follow the order of the SCORE_ indices, so counter pairs each count with
			// its colour.
			ArrayList colorList = new ArrayList();
			colorList.Add("白");
			colorList.Add("黒");
			colorList.Add("灰");
			colorList.Add("橙");
			colorList.Add("茶");
			colorList.Add("赤");
			colorList.Add("青");
			colorList.Add("黄");
			colorList.Add("緑");

			string scolAll = "";
			string scolList = "";
			foreach( int score in scoreArray ){
				scolAll += colorList[counter] +":" + score + "\t";
				scolList += colorList[counter] +":" + score + "\n"; 
				counter++;
			}
			
			// Percentage of the best possible score, truncated: 300 of 400 gives 75.
			int per = (int)((float)searchPoint / (float)limitPoint * 100);
			scolAll += "一致度:" + searchPoint + "/" + limitPoint + ":" + per + "%";
			scolList += "一致度:" + searchPoint + "/" + limitPoint + ":" + per + "%";
			guiTxt.text = scolList;
			Debug.Log (scolAll);
			// ここまで　表示系の処理


		}
	}

	void ChangeToGray ()
	{
		for (int x = 0; x < webcamTexture.width; x++)
		{
			for (int y = 0; y < webcamTexture.height; y++)
			{
				//WebCamTexture → Color getPixel(int x, int y)
				//↑画像を２次元配列に見立てて、R、G、B、A （赤、緑、青、透過度）の情報を持っている。
				//
				//（共通事項）
				//０から２５５までの情報で色を表しており、どの数値が大きいかで表示したとき（スクリーン、Webページなど）に、
				//どの色が強く出ているか判断される。

				float r, g, b, lum; //r赤、g緑、b青の数値 

				Color color = webcamTexture.GetPixel(x, y);

				r = color.r * 255.0f;
				g = color.g * 255.0f;
				b = color.b * 255.0f;
				
				//人間の視覚特性を考慮して、緑を主成分に輝度を算出する
				lum = (g * 6.0f + r * 3.0f + b) / 10.0f;

				//グレースケール化
				color = new Color(lum/255.0f, lum/255.0f, lum/255.0f); 
				
				//表示していくと、グレーの配列ができる。
				texTwo.SetPixel(x, y, color);
			}
		}
	}

	/// <summary>
	/// ２値化を行う関数
	/// </summary>
	void FormationOfTwoValues()
	{
		int x, y, c, max;
		Color color;
		int[] histogram = new int[256];
		// ヒストグラムの初期化
		for (x = 0; x < 256; x++)
		{
			histogram[x] = 0;
		}
		
		// ヒストグラムの作成
		for (x = 0; x < webcamTexture.width; x++)
		{
			for (y = 0; y < webcamTexture.height; y++)
			{
				color = texTwo.GetPixel(x , y);
				// colorのRGBは同じモノクロの値しか入らないので指定はどれでもオッケー
				c = (int)(color.b * 255.0f);
				histogram[c] += 1;
			}
		}
		
		//累積分布の計算
		x  = max = 0;
		// Finds the median grey level. For 320x240 it adds histogram bins until the running total
		// reaches 38400; x ends one past that bin, hence c = x - 1.
		while(max < webcamTexture.width * webcamTexture.height/2)
		{
			max += histogram[x++];
		}
		c = x - 1;//閾値決め
		
		//二値化
		for (x = 0; x < webcamTexture.width; x++)
		{
			for (y = 0; y < webcamTexture.height; y++)
			{
					// Pixels brighter than the median level c become white and the rest black, so
					// at most half the pixels end up white.
					color = texTwo.GetPixel(x , y);
				//　閾値より大きい画素を白、それ以外を黒に変換
				if ((int)(color.b * 255.0f) > c){
					// 範囲外の数値は「白」
					color = new Color(255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f); 
				} else {
					// 範囲内の数値は「黒」
					color = new Color(0/255.0f, 0/255.0f, 0/255.0f); 
				}


				//Textureの色を設定
				texTwo.SetPixel(x, y, color);//Textureの色を設定
			}
		}
		
		
		
		// ここから調整 (5 ドットごとの格子上の画素の色を調べる
		for (x = 0; x < webcamTexture.width; x++)
		{
			for (y = 0; y < webcamTexture.height; y++)
			{
				// Colour sampling uses the original camera pixel, not the grayscale one. A pixel
				// counts if it lies on any column or row that is a multiple of 5, so a 320x240
				// frame samples 64*240 + 48*320 - 64*48 = 27648 pixels.
				color = webcamTexture.GetPixel(x , y);

				if( x % 5 == 0 || y % 5 == 0){
					CalcColorScore( color , x , y);
				}
			}
		}
	}

	/// <summary>
	/// ２値化した画像とテンプレートでパターンマッチングをする関数
	/// </summary>
	/// <returns>最大の一致数</returns>
	int searchMatching ()
	{

		// 検出したカメラの情報
		int x, y, tx, ty, n, max;
		int width = webcamTexture.width;
		int height = webcamTexture.height;
		Color color;
		
		// ２値化
		int[,] secondValueA = new int[height, width];
		for (y = 0; y < height; y++) {
			for (x = 0; x < width; x++) {
			
				color = texTwo.GetPixel (x, y); //	単色しかとっていない
				// After binarization every channel is exactly 0 or 1, so testing red for 1.0 marks
				// white.
				if (color.r == 1.0f) {
					secondValueA [y, x] = 1;
				} else {
					secondValueA [y, x] = 0;
				}
			}
		}

		// テンプレートの読み込み
		int t_width = texTmp.width;
		int t_height = texTmp.height;
		
		Debug.Log ("t_width:" + t_width + " t_height:" + t_height + " b_width:" + width + " b_height:" + height);
		
		// ２値化
		int[,] secondValueB = new int[t_height, t_width];
		for (y = 0; y < t_height; y++) {
			for (x = 0; x < t_width; x++) {
				
				color = texTmp.GetPixel (x, y); //	色を複数とっているのでそこで閾値判定を行う
				// Template coding: red above 0.5 means the cell must be white (1); otherwise pure
				// green means ignore (-1), and anything else means it must be black (0).
				if (color.r > 0.5) {
					secondValueB [y, x] = 1;
				} else if( color.g == 1.0f ){
					secondValueB [y, x] = -1;
				} else {
					secondValueB [y, x] = 0;
				}
			}
		}
		
		// パターンマッチング
		max = 0;
		limitPoint = 0;
		// Every offset where the whole template fits is tried. If the template is larger than the
		// frame in either direction, the loop body never runs and 0 is returned.
		for (y = 0; y < height - t_height + 1; y++) {
			for (x = 0; x < width - t_width + 1; x++) {
				n = 0;
				for (ty = 0; ty < t_height; ty++) {
					for (tx = 0; tx < t_width; tx++) {
						// Ignored cells skip both the match count and limitPoint. So limitPoint,
						// counted only at offset (0,0), equals the number of non-ignored template
						// cells and is the most n can reach.
						if (secondValueB [ty, tx] == -1) {
							continue;
						}
						
						if (secondValueB [ty, tx] == secondValueA [y + ty, x + tx]) {
							n++;
						}
						if (x == 0 && y == 0) {
							limitPoint++;
						}
					}
					// n only grows within one offset, so checking after each template row still
					// leaves max at that offset's full count.
					if (n > max) {
						//計算される正解数が今まで計算された最大の正解数よりも大きかったら置き換える
						max = n;
					}
				}
			}
		}
		return max;
	}


	// RGB値からスコアを計算する
	void CalcColorScore( Color cInColor, int i = 0 , int j = 0  ){
				
		// Whites (saturation at most 25, value above 65) and blacks (value at most 15) are settled
		// first. Other colours go to the first reference, in this order, that lies within its
		// radius, so the order decides overlaps. For example, RGB (1, 0.5, 0) becomes HSV (30,
		// 100, 100), which is 17.3 from orange but 42.7 from yellow, and it is counted as yellow.
		Vector3 v3TmpColor =  RgbToHsv(cInColor); 
		Vector3 v3Gray = new Vector3(40f,40f,90f);
		Vector3 v3Black = new Vector3(40f,5f,30f);
		Vector3 v3Orange = new Vector3(40f,90f,90f);
		Vector3 v3Brown = new Vector3(40f,90f,30f);
		Vector3 v3Red = new Vector3(3f,90f,80f);
		Vector3 v3Blue = new Vector3(220f,90f,50f);
		Vector3 v3Yellow = new Vector3(60f,70f,95f) ;
		Vector3 v3Green = new Vector3(120f ,90 ,40f );
		
		// 閾値判定は、「サバトラ」「サバクロ」に対応していない
		
		if( v3TmpColor[1] <= 25f && v3TmpColor[2] > 65f ) {
			scoreArray[SCORE_WHITE] += 1;
			texColor.SetPixel(i,j, Color.white);
		} else if( v3TmpColor[2] <= 15f ) {
			scoreArray[SCORE_BLACK] += 1;
			texColor.SetPixel(i,j, Color.black);
		}
		
		else if( ColorDistance( v3TmpColor , v3Yellow ) < 45) {
			scoreArray[SCORE_YELLOW] += 1;
			texColor.SetPixel(i,j, Color.yellow);
		} else if( ColorDistance( v3TmpColor , v3Gray ) < 50 ) {
			// A match near v3Gray only paints this colour and adds to no score.
			texColor.SetPixel(i,j, new Color(255/255.0f, 215/255.0f, 190/255.0f) );
		} else if( ColorDistance( v3TmpColor , v3Red ) < 40 ) {
			scoreArray[SCORE_RED] += 1;
			texColor.SetPixel(i,j, Color.red);
		} else if( ColorDistance( v3TmpColor , v3Blue ) < 40 ) {
			scoreArray[SCORE_BLUE] += 1;
			texColor.SetPixel(i,j, Color.blue);
		} else if( ColorDistance( v3TmpColor , v3Green ) < 40 ) { //【緑】
			scoreArray[SCORE_GREEN] += 1;
			texColor.SetPixel(i,j, Color.green);
		} else if( ColorDistance( v3TmpColor , v3Orange ) < 40 ) {
			scoreArray[SCORE_ORANGE] += 1;
			texColor.SetPixel(i,j, new Color(255/255.0f, 150/255.0f, 0/255.0f) );
		} else if( ColorDistance( v3TmpColor , v3Brown ) < 40 ) {
			scoreArray[SCORE_BROWN] += 1;
			texColor.SetPixel(i,j, new Color(100/255.0f, 40/255.0f, 0/255.0f) );
		} else if( ColorDistance( v3TmpColor , v3Black ) < 40 ) {
			// A match near v3Black is counted under SCORE_GRAY; pixels that match no reference are
			// neither counted nor painted.
			scoreArray[SCORE_GRAY] += 1;
			texColor.SetPixel(i,j, Color.gray);
		}
	}


	/// <summary>
	/// RGBだとわかりにくいから色相、彩度、明度の３つに分割する
	/// </summary>
	Vector3 RgbToHsv(Color inRgb)
	{
		float h = 0; /* 0 <=   h <= 360 */
		float s = 0; /* 0 <=   s <= 1 */
		float v = 0; /* 0 <=   v <= 1 */
		
		float r = inRgb.r;
		float g = inRgb.g;
		float b = inRgb.b;
		float max = Mathf.Max( r , g, b) ;
		float min = Mathf.Min(r , g, b) ;
		
		//色相の設定
		if(max == min) {
			h = 0;
		} else if(max == r) {
			// For red-dominant pixels the hue can come out negative, and adding 360 then taking %
			// 360 keeps it within 0..360.
			h = (60*(g-b)/(max-min)+360)%360;
		} else if(max == g) {
			h = 60* (b-r)/(max-min) + 120;
		} else if(max == b) {
			h = 60* (r-g)/(max-min) + 240;
		}
		
		if(max == 0) {
			s = 0;
		} else {
			s = 1 - (min/max);
		}

		// 彩度と明度は最大値を１００にして返す

		v = max ; 
		
		// Saturation and value are scaled to 0..100 to match the reference vectors in
		// CalcColorScore.
		Vector3 outHsv = new Vector3(h , s*100 , v*100);
		return outHsv;
	}

	float ColorDistance( Vector3 _a , Vector3 _b ){
		float dis = 0;

		if( _a[0] > _b[0] ) {
			// Hue distance wraps around the circle: 350 and 3 differ by min(347, 13) = 13.
			dis = Mathf.Min(_a[0]-_b[0] , _b[0]-_a[0] +360);

		}
		else {
			dis = Mathf.Min(_b[0]-_a[0] , _a[0]-_b[0] +360);
		}

		// Euclidean distance over hue degrees and saturation/value percentages, so one degree of
		// hue weighs the same as one percentage point.
		return 
			Mathf. Sqrt (
				Mathf.Pow( dis,  2f) +
				Mathf.Pow(_a[1] - _b[1], 2f) +
				Mathf.Pow(_a[2] - _b[2],2f)
				);
	}
}
