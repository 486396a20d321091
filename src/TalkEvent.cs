/*
 * Plays a short scripted dialogue for the current stage, either before it starts or after it is
 * cleared. Open looks up the static event table by stage number and clear flag. If nothing
 * matches, it finishes at once; otherwise it shows the first line, and each Next call adds one
 * more line until the script runs out and the rows are destroyed. Both finish paths hide this
 * object, run and clear the registered finish callbacks, and re-enable the block manager that Open
 * disabled. FixedUpdate scrolls the container upward once five or more rows exist, so the newest
 * line stays in view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TalkEvent : MonoBehaviour {

	public enum DataKey
	{
		StageNumber,
		Talks,
		Faces,
	}

	/// <summary>
	/// One dialogue script. faces[i] chooses the portrait shown beside talks[i], so faces must be
	/// at least as long as talks, and each face value must be a valid index into faceSpriteNames (0
	/// to 7).
	/// </summary>
	public class EventData
	{
		public int stageNumber = -1;
		public bool clearEventFlag = false;
		public int[] faces;
		public string[] talks;

		/// <summary>
		/// Keeps the given arrays by reference rather than copying them, so the table entries share
		/// these exact array objects.
		/// </summary>
		public EventData(int stageNumber,bool clearEventFlag,int[] faces,string[] talks)
		{
			this.stageNumber = stageNumber;
			this.clearEventFlag = clearEventFlag;
			this.faces = faces;
			this.talks = talks;
		}
	}

	/// <summary>
	/// Script table searched by Open. The search goes in list order and stops at the first entry
	/// whose stage number and clear flag both match. A duplicate (stage, flag) pair would therefore
	/// never play, and a stage with no entry shows no dialogue.
	/// </summary>
	public static List<EventData> eventDatas = new List<EventData>()
	{
		new EventData(1,false,
		              new int[]{0,1,0},
		              new string[]{"ここが噂の財宝が隠されている\n"+
		              	"という南国列島か","やいやい！\n"+
		              	"てめえどこの海のもんだ！","最強の海賊と言われた\n"+
		              	"このキャプテン・ラビットが\n"+
		              	"相手になってやるぜ！"}
		),
		new EventData(20,false,
		              new int[]{2,0,2},
		              new string[]{"ピョッ!?お前が最近俺の島を\n"+
		              	"荒らしている\n"+
		              	"キャプテン・ラビットだな！？","そうだと言ったらどうする？","許さねえ！\n"+
		              	"俺が相手だーーー！！"}
		),
		new EventData(20,true,
		              new int[]{2},
		              new string[]{"いい気になるには早いぜ…。\n"+
		              	"俺のバックには…キャプテン・\n"+
		              	"キャットが…ついている…"}
		),
		new EventData(40,false,
		              new int[]{3,0,3},
		              new string[]{"お前がキャプテン・ラビットだな？","そっちは噂のキャプテン・\n"+
		              	"キャットか","うちの部下がお世話になったな！\n"+
		              	"礼をさせてもらおう！"}
		),
		new EventData(40,true,
		              new int[]{3},
		              new string[]{"ほう…少し甘く見ていた。\n"+
		              	"そこそこの実力はあるようだ。"}
		),
		new EventData(60,false,
		              new int[]{2,0,2},
		              new string[]{"ピョ！？おおおおお前の相手は\n"+
		              	"こここのバード様だぜえ！！","羽毛が膨らんでるぞ。","うるせえ！お前を何とかしないと\n"+
		              	"キャプテン・キャットに焼き鳥に\n"+
		              	"されちまうんだよー！！！"}
		),
		new EventData(60,true,
		              new int[]{2},
		              new string[]{"焼き鳥は嫌だー！！\n"+
		              	"家出してやるー！！"}
		),
		new EventData(80,false,
		              new int[]{3,0,3},
		              new string[]{"俺の島に長居しやがって\n"+
		              	"今度こそ海に沈めてやる！","バードがいないが\n"+
		              	"奴ははどうしたんだ？","逃げやがった。お前を倒したら\n"+
		              	"バードを探して\n"+
		              	"焼き鳥にしてやる。"}
		),
		new EventData(80,true,
		              new int[]{3},
		              new string[]{"ちょっと油断しただけだ！\n"+
		              	"次は奥の手を見せてやる！"}
		),
		new EventData(100,false,
		              new int[]{2,3,2,0},
		              new string[]{"ピョーーーー！！\n"+
		              	"助けてーーーーー！！","ビビってんじゃねえ！\n"+
		              	"負けたら焼き鳥だからな！？","ピョッ…。サー・イエッサー！","くっこれは骨が折れそうだぜ！"}
		),
		new EventData(100,true,
		              new int[]{0,2,3,2},
		              new string[]{"はあはあ…俺の勝ちだ！","キャプテン…\n"+
		              	"俺…焼き鳥っスか…\n"+
		              	"塩焼きになるんスか…","バカ野郎！\n"+
		              	"大事な部下を焼き鳥になんか\n"+
		              	"するわけないだろ","キャプテーン！！\n"+
		              	"どこまでもついてくっス！"}
		),
		new EventData(101,false,
		              new int[]{0},
		              new string[]{"炎の火山列島か。\n"+
		              	"どんなお宝があるのか\n楽しみだぜ！"}
		),
		new EventData(120,false,
		              new int[]{2,0,2,2,0},
		              new string[]{"首を洗って待ってたか\n"+
		              	"キャプテン・ラビット！","バード！？なぜここに！？\n"+
		              	"南国列島の海賊じゃ\nなかったのか！","お前を倒すために追いかけて\n"+
		              	"きたのさ！\n"+
		              	"キャプテンに見送られてな！","熱い抱擁だった。","しょうがねえ！\n"+
		              	"相手相手してやるよ！"}
		),
		new EventData(120,true,
		              new int[]{2},
		              new string[]{"俺は！\n"+
		              	"これくらいじゃあ\n"+
		              	"あきらめないぜ！"}
		),
		new EventData(140,false,
		              new int[]{4,0,4,0},
		              new string[]{"キャプテン・バードやな！？\n"+
		              	"噂は聞いているで！","違う！\n"+
		              	"俺はキャプテン・ラビットだ！","そうやったか？\n"+
		              	"最近見かけない海賊がウロチョロ\n"+
		              	"してると聞いてたんやが","(…あいつだ！)"}
		),
		new EventData(140,true,
		              new int[]{4},
		              new string[]{"べっ別に本気じゃあらへん\n"+
		              	"かったんやからな！\n"+
		              	"勘違いすんなや！"}
		),
		new EventData(160,false,
		              new int[]{4,0},
		              new string[]{"ワイの海で随分好き勝手してる\n\n"+
		              	"もう堪忍せえへんで！","止めれるものなら\n止めてみやがれ！"}
		),
		new EventData(160,true,
		              new int[]{4},
		              new string[]{"あかん…\nあかんやつやコレ…"}
		),
		new EventData(180,false,
		              new int[]{2,0,2},
		              new string[]{"ピョッピョー♪\n"+
		              	"良い作戦を思いついたぜ",
		              	"なにィっ！？\n"+
		              	"ならば先手必勝ー！！",
		              	"ピョッ!?いつのまに！？\n"+
		              	"ま、まて！\nまだ準備がーーーー！！"}
		),
		new EventData(180,true,
		              new int[]{2},
		              new string[]{"笑っていられるのも\n"+
		              	"今のうちだ…。\n"+
		              	"次は「作戦」をみせてやる…"}
		),
		new EventData(200,false,
		              new int[]{4,2,0,2},
		              new string[]{"ははは、お前と戦うのも\n"+
		              	"これが最後や！\n"+
		              	"ワイの新兵器をみよ！",
		              	"どーもー！！\n"+
		              	"バードでーす！！",
		              	"バード！！\n"+
		              	"南国列島の海賊の誇りは\n"+
		              	"どうした！",
		              	"お前を倒すまでは\n"+
		              	"プライドは捨てる！\n"+
		              	"これが俺の覚悟だ！！"}
		),
		new EventData(200,true,
		              new int[]{4},
		              new string[]{"あの鳥野郎どこ行った！？\n"+
		              	"逃げ足が速すぎるやろ！"}
		),
		new EventData(201,false,
		              new int[]{0},
		              new string[]{"ここは新緑列島だな。\n"+
		              	"美しい海域だ…。\n"+
		              	"よし、俺のものにしよう。"}
		),
		new EventData(220,false,
		              new int[]{5,0,5},
		              new string[]{"なにしてるんだべ!\n"+
		              	"ここは俺の海だべよ!",
		              	"お前のお宝を\n"+
		              	"頂いているのさ！","やめるべー！！\n"+
		              	"力で言うことをきかせて\n"+
		              	"やるべあー！！"}
		),
		new EventData(220,true,
		              new int[]{0},
		              new string[]{"この調子で制覇してやる！"}
		),
		new EventData(240,false,
		              new int[]{2,0,2},
		              new string[]{"ピィ、ピィ、\nやっと…追いついた…",
		              	"遅かったな。\n"+
		              	"死んだのかと思ったぜ。",
		              	"あの後キャプテン・シープに\n"+
		              	"おお追いかけられれれてッ。\n"+
		              	"そんなことはどうでもいい！"}
		),
		new EventData(240,true,
		              new int[]{2},
		              new string[]{"まだ傷が癒えてなかったんだ！\n"+
		              	"決着は今度だッ！ピョ―！"}
		),
		new EventData(260,false,
		              new int[]{5,0,5,0},
		              new string[]{"さすがはキャプテン・\nラビットだべ。\n"+
		              	"一筋縄ではいかないべ。",
		              	"恐れ入ったか、\n"+
		              	"キャプテン・ベアー！",
		              	"だがお仲間を人質に\n"+
		              	"取られたらどうだべ…?",
		              	"なにっ！？"}
		),
		new EventData(260,true,
		              new int[]{0},
		              new string[]{"人質ってまさか…\n"+
		              	"いや、俺には仲間なんて\n"+
		              	"はいないはずだ。"}
		),
		new EventData(280,false,
		              new int[]{2,0,5},
		              new string[]{"助けてー！！\n"+
		              	"捕まっちまった！！",
		              	"やっぱりお前かバード！\n"+
		              	"おい、キャプテン・ベアー！\n"+
		              	"こいつは俺の仲間じゃねえ！",
		              	"その慌てよう…\n"+
		              	"やはりお前は\n"+
		              	"こいつの仲間だべ。"}
		),
		new EventData(280,true,
		              new int[]{5},
		              new string[]{"まだ解放してやらないべあー。"}
		),
		new EventData(300,false,
		              new int[]{0,2,5},
		              new string[]{"バード!無事か！",
		              	"うっうっ…すまねえ…。\n\n"+
		              	"やめてくれ！",
		              	"ヒロインみないなこと\n"+
		              	"いってないで、\n"+
		              	"お前も戦うんだべ！"}
		),
		new EventData(300,true,
		              new int[]{2},
		              new string[]{"礼は言うが感謝はしねえぜ！\n"+
		              	"あばよ！"}
		),
		new EventData(301,false,
		              new int[]{0},
		              new string[]{"金銀財宝の産地と言われる\n"+
		              	"洞窟列島！\n"+
		              	"奪いがいがあるぜ！"}
		),
		new EventData(320,false,
		              new int[]{6,0,6},
		              new string[]{"ここの金銀は私のものデース。\n"+
		              	"お前にはやりまセーン。\n"+
		              	"このウサ公め！！","このやりとりはすでに\n"+
		              	"4度目だが…\n"+
		              	"俺は全ての戦いに勝利している。",
		              	"おだまりなサーイ！\n"+
		              	"私は他の海賊とは\n"+
		              	"一味違いマスヨ！"}
		),
		new EventData(320,true,
		              new int[]{0},
		              new string[]{"だから言ったというのに…\n"+
		              	"強者とはつらいものだ。"}
		),
		new EventData(340,false,
		              new int[]{2,0,2},
		              new string[]{"うんまーい！\n"+
		              	"ここのミミズ超うまい！\n"+
		              	"なんつーの？お袋の味がする！",
		              	"ミミズとかやめろ。\n"+
		              	"うえっ。",
		              	"俺がガキだったころなあ…\n"+
		              	"カーチャンが運んできて\n"+
		              	"くれてなあ…うまかったなあ"}
		),
		new EventData(340,true,
		              new int[]{0},
		              new string[]{"あやうくミミズを食わせられる\n"+
		              	"ところだった。"}
		),
		new EventData(360,false,
		              new int[]{6,0,6,0},
		              new string[]{"この食料泥棒！",
		              	"なにをいきなり！？",
		              	"列島中のミミズが何者かに\n"+
		              	"狩られているのデース！\n"+
		              	"我らを飢えさせる気デスネ！",
		              	"(あいつだ…！)"}
		),
		new EventData(360,true,
		              new int[]{6},
		              new string[]{"元凶をこらしめてやるデス！"}
		),
		new EventData(380,false,
		              new int[]{6,2,0,6},
		              new string[]{"キャプテン・ラビット！\n"+
		              	"イルカのエサにしてやるデス！",
		              	"キャプテン・ラビット！\n"+
		              	"クラゲのエサにしてやるぜ！",
		              	"なんでお前ら仲良しなの！？",
		              	"出会ってみたら\n"+
		              	"我々ミミズの話で意気投合して\n"+
		              	"しまいましてネ！"}
		),
		new EventData(380,true,
		              new int[]{6},
		              new string[]{"ミミズ美味しいんデスヨー！\n"+
		              	"食用ミミズもあるんデスヨー！"}
		),
		new EventData(400,false,
		              new int[]{6,0,2,0},
		              new string[]{"キャプテン・ラビットは\n"+
		              	"なぜミミズ食べないのデスカ？",
		              	"むしろなぜそんなに\n"+
		              	"食べさせたい。",
		              	"ピョッ！？金銀財宝なんて\n"+
		              	"このお袋の味がするミミズに\n"+
		              	"比べたら塵みたいなもんだろ！",
		              	"なんか良いこと言ってるが\n"+
		              	"ミミズの話だからな！？"}
		),
		new EventData(400,true,
		              new int[]{0},
		              new string[]{"いくら金が手に入ったって\n"+
		              	"この海とはもうおさらばだ！"}
		),
		new EventData(401,false,
		              new int[]{0},
		              new string[]{"！？\n"+
		              	"ここは幻の神殿列島か…。\n"+
		              	"世界の果てまで来ちまったぜ。"}
		),
		new EventData(420,false,
		              new int[]{2,0,2},
		              new string[]{"キャプテン・ラビット！\n"+
		              	"なんか変な海域に出ちまって、\n"+
		              	"知り合いに会えて安心した！","知り合いって！\n"+
		              	"俺たちは仲間じゃないだろ！","当たり前だろ！\n"+
		              	"勝負だキャプテン・ラビット！"}
		),
		new EventData(420,true,
		              new int[]{2},
		              new string[]{"お前の手の内は読めた。\n"+
		              	"もう負けることはないぞ。\n"+
		              	"ピョピョピョピョ…。"}
		),
		new EventData(440,false,
		              new int[]{7,0,7,0},
		              new string[]{"見かけない顔だ、\n"+
		              	"外界の海賊か。\n"+
		              	"お前も我の傘下に入りたいのか？",
		              	"べ、べつにそんなことはないが\n"+
		              	"なぜだ？",
		              	"いや、小鳥が一匹我の傘下に\n"+
		              	"入りたいと申し出てきてな。",
		              	"(もうあいつしかいない)"}
		),
		new EventData(440,true,
		              new int[]{7},
		              new string[]{"今日のところは見逃してやろう。\n"+
		              	"外界の小僧よ。"}
		),
		new EventData(460,false,
		              new int[]{7,2,0,2},
		              new string[]{"また会ったな小僧。\n"+
		              	"聞いた通りのタフな奴なようだ。",
		              	"そうなんスよ！まじで！\n"+
		              	"沈ましても沈ましても\n"+
		              	"全然懲りないんスわ！",
		              	"バード俺に勝ったことないだろ！",
		              	"ピョ!！お前が物量戦に\n"+
		              	"弱いことは今までのデータで\n"+
		              	"わかってる！いくぜ！"}
		),
		new EventData(460,true,
		              new int[]{2},
		              new string[]{"まだ精度が足りなかったか…。"}
		),
		new EventData(480,false,
		              new int[]{7,0,7,2,0},
		              new string[]{"小僧、いや\n"+
		              	"キャプテン・ラビット。\n"+
		              	"お前を我につぐ海賊と認めよう。",
		              	"それはどうも。",
		              	"我の名は\n"+
		              	"キャプテン・ライオンだ。",
		              	"俺様の名はバードだ！",
		              	"バードは知ってるわ！"}
		),
		new EventData(480,true,
		              new int[]{7},
		              new string[]{"キャプテン・ラビット。\n"+
		              	"お前は最強の海賊だ。\n"+
		              	"なんでも持って行くがいい。"}
		),
		new EventData(500,false,
		              new int[]{
		              		2,0,2,0,2,0,2,3,2,3,0,4,5,6,7,2,0,3,2,0
		              	   },
		              new string[]{"…キャプテン・ラビット。\n"+
		              	"初めて戦った時を覚えているか？\n"+
		              	"ずいぶん遠くまで来たもんだぜ。",
		              	"バード。覚えているさ。\n"+
		              	"あの頃はキャプテン・キャットの\n"+
		              	"傘下についていたな。",
		              	"…キャプテン・キャットって\n"+
		              	"キャプテン・ライオンに\n"+
		              	"似てる気がするんだよな。",
		              	"同じ種族だしな。",
		              	"俺様、この戦いが終わったら\n"+
		              	"南国列島に帰ろうかと思う。\n"+
		              	"あの頃を思い出しちまった。",
		              	"お前と戦うのもこれで最後か。",
		              	"ああ…最後だ。",
		              	"話は聞かせてもらった。",
		              	"キャーーーーーーー！！！\n"+
		              	"キャプテン！？！？！？",
		              	"たまたま偶然近くを通った\n"+
		              	"から来ただけで心配していた\n"+
		              	"わけじゃないぞ。",
		              	"いやいやいやたまたまで\n"+
		              	"来れる距離じゃないだろ！？",
		              	"あの時は世話になったのー？",
		              	"キャプテン・ラビット。\n"+
		              	"あの時の恨みだべ。",
		              	"バード！\n"+
		              	"さっさとこいつ沈めて\n"+
		              	"ミミズ食べに行くデース！",
		              	"この我が勝ち逃げされては\n"+
		              	"周りに示しがつかん。",
		              	"ピョッー！？\n"+
		              	"キャプテン…！嬉しいっス！\n"+
		              	"俺様なんかのために！",
		              	"ちょっまっまって！待てって！",
		              	"オラオラァ！バード！\n"+
		              	"行くぞ！",
		              	"サー・イエッサー！！",
		              	"待てってーーーー！"}
		),
		new EventData(500,true,
		              new int[]{0,3,2},
		              new string[]{"ヒイ、ヒイ…終わった…。","安心するにはまだ早いぞ。","俺たちの戦いはこれからだ！"}
		),
	};

	/// <summary>
	/// Vertical distance between successive rows. It sets each row's slot, and the scroll target in
	/// FixedUpdate is built from the same value. For example, row 3 sits 360 below the template.
	/// </summary>
	private const float indexSpanY = 120f;

	/// <summary>
	/// Portrait sprite names, indexed directly by the values in EventData.faces. A face value of 0
	/// also triggers an extra 80 horizontal shift in CreateIndex.
	/// </summary>
	public static string[] faceSpriteNames = new string[]
	{
		"chara_user",
		"chara_normal_1",
		"chara_normal2_1",
		"chara_1",
		"chara_2",
		"chara_3",
		"chara_4",
		"chara_5",
	};

	/// <summary>
	/// Owner of the block manager, which is switched off while a dialogue is on screen and switched
	/// back on when it finishes.
	/// </summary>
	public StageModeManager stageModeManager;
	/// <summary>
	/// Template row. It stays hidden and is cloned once per displayed line; each clone copies its
	/// parent, scale and base position.
	/// </summary>
	public TalkEventIndex indexOriginal;
	/// <summary>
	/// Not serialized, so callbacks are only added from code at runtime. They run once when the
	/// dialogue finishes and are then cleared, so each registration applies to a single Open cycle.
	/// </summary>
	[System.NonSerialized]
	public List<System.Action> finishCallMethods = new List<System.Action>();

	/// <summary>
	/// Script chosen by the latest successful Open. Next and CreateIndex read it without a null
	/// check, so Next is only valid after Open has found an event.
	/// </summary>
	private EventData eventData = null;
	/// <summary>
	/// Rows currently on screen, in talk order, so a row's list position equals its index into
	/// talks and faces.
	/// </summary>
	private List<TalkEventIndex> indexList = new List<TalkEventIndex>();
	/// <summary>
	/// Index of the newest row; -1 means no row exists yet.
	/// </summary>
	private int currentIndex = -1;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Registered callbacks need to be added before this call, because the no-event path invokes
	/// them before Open returns.
	/// </summary>
	public void Open(bool clearEventFlag)
	{
		// The template is a scene object used only as the clone source, so it is kept hidden.
		indexOriginal.gameObject.SetActive(false);	//原版は非表示
		// Disabled before the search so that either path, the immediate finish or the later one in
		// Next, is the one that turns it back on.
		stageModeManager.blockManager.enabled = false;

		// Outside stage mode no search runs, and control falls straight into the immediate finish.
		if (WorldManager.worldMode == WorldManager.WorldMode.STAGE) {
			for(int i=0;i<eventDatas.Count;i++)
			{
				if(eventDatas[i].stageNumber == WorldManager.GetStageNumber() &&
				   eventDatas[i].clearEventFlag == clearEventFlag)
				{
					eventData = eventDatas[i];
					// Jumps past the no-event finish block to the display code below.
					goto break_here;
				}
			}
		}
		// No matching script: the dialogue closes at once without ever showing a row.
		gameObject.SetActive(false);
		//フィニッシュコール
		for(int i=0;i<finishCallMethods.Count;i++)
		{
			// Count is re-read on every pass, so a callback that registers another callback during
			// this loop gets that one run here too, before the list is cleared.
			finishCallMethods[i]();
		}
		finishCallMethods.Clear();
		stageModeManager.blockManager.enabled = true;
		return;

	// A script was found: show this object and start with the first line.
	break_here:
		gameObject.SetActive(true);

		//表示開始
		CreateIndex(0);
	}

	/// <summary>
	/// Advances the dialogue by one line, or closes it once the last line has been shown.
	/// </summary>
	public void Next()
	{
		// True when the row just shown is the last one. With three talks, currentIndex is 2, and 3
		// <= 3 takes the finish branch.
		if(eventData.talks.Length <= currentIndex+1)
		{
			//削除して終了
			for(int i=0;i<indexList.Count;i++)
			{
				// Only the clones are destroyed; the template is left for the next dialogue.
				GameObject.Destroy(indexList[i].gameObject);
			}
			indexList.Clear();
			// Reset so the next Open's CreateIndex(0) does not try to hide the OK button on a row
			// that has already been destroyed.
			currentIndex = -1;
			gameObject.SetActive(false);
			//フィニッシュコール
			for(int i=0;i<finishCallMethods.Count;i++)
			{
				finishCallMethods[i]();
			}
			finishCallMethods.Clear();
			stageModeManager.blockManager.enabled = true;
			return;
		}		
		CreateIndex(currentIndex+1);
	}

	/// <summary>
	/// Adds the row for talks[indexNumber] under the same parent as the template. It places the row
	/// one step lower than the previous one and slides it in from the right.
	/// </summary>
	private void CreateIndex(int indexNumber)
	{
		// Hides the OK button on the previous row, so only the newest row shows one.
		if(currentIndex >= 0)
		{
			indexList[currentIndex].okButton.gameObject.SetActive(false);
		}
		currentIndex = indexNumber;

		// Instantiate copies the template's inactive state, which is why the clone is explicitly
		// activated further down.
		TalkEventIndex newIndex = GameObject.Instantiate(indexOriginal) as TalkEventIndex;
		// Sharing the template's parent keeps the localPosition arithmetic below in the same space
		// as the template's.
		newIndex.transform.parent = indexOriginal.transform.parent;
		newIndex.transform.localScale = indexOriginal.transform.localScale;
		// Offset from the template: x is 80 when the face is 0, and y drops 120 per row. For
		// example, row 2 with face 0 ends at template + (80, -240, 0).
		newIndex.transform.localPosition = indexOriginal.transform.localPosition +
			new Vector3((eventData.faces[currentIndex]==0)?80f:0,currentIndex*-indexSpanY,0);
		// The face value picks the sprite name, and the same index drives the x shift above.
		newIndex.faceSprite.spriteName = faceSpriteNames[eventData.faces[currentIndex]];
		newIndex.talkLabel.text = eventData.talks[currentIndex];
		newIndex.gameObject.SetActive(true);
		indexList.Add(newIndex);

		var moveTimed = newIndex.gameObject;
		var args = new Hashtable();
		args.Add("islocal",true);
		// MoveFrom with islocal set starts the row 480 units to the right of the slot just
		// computed and animates it back into that slot, using iTween's default timing.
		args.Add("position",newIndex.transform.localPosition+Vector3.right*480f);
		iTween.MoveFrom(moveTimed,args);
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Keeps the newest row in view by scrolling the container, which is this object and the parent
	/// of the rows.
	/// </summary>
	private void FixedUpdate()
	{
		// Scrolling starts only at five rows; up to four rows fit without moving the container.
		if(5 <= indexList.Count)
		{
			// Row k sits at -k*120, so lifting the container by (count-4)*120 places the newest
			// row where the fourth row sat. With 6 rows the goal y is 240. Because goalPos has
			// zero x and z, those axes also ease toward 0.
			Vector3 goalPos = Vector3.up*((indexList.Count-4)*indexSpanY);
			// Each fixed step covers 30% of the remaining distance, so the scroll eases in rather
			// than jumping.
			transform.localPosition += (goalPos-transform.localPosition) * 0.3f;
		}else {
			// Below five rows the container snaps back to the origin. Because of this, a reopened
			// dialogue, which starts with one row, begins unscrolled.
			transform.localPosition = Vector3.zero;
		}
	}
}
