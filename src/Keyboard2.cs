/*
 * Runs a timed typing drill in a Windows Forms window. The user picks a word list and a duration,
 * presses Start, and types the random word shown in a read-only box into an input box. Each
 * keystroke checks whether it keeps the typed text a prefix of the target, flashes the matching
 * on-screen key green or red, and shows a dot over the finger for that key; a space scores the
 * word and loads the next one. A one-second countdown and the Submit button both lead to EndTest,
 * which computes rates and accuracy from the shared counters, shows them, and can pass a history
 * line through the MDI parent. The counters, the current word and the remaining seconds are fields
 * shared by StartTest, the key handler, the timer and EndTest, so StartTest has to run before the
 * scores mean anything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices; // for scrolling TextBox
using System.Windows.Forms;

namespace Typing_Pilot
{
    /// <summary>
    /// All visible controls are created in code by the Build methods; the two initializer methods
    /// only set window properties and hook the Load, Paint and KeyDown events.
    /// </summary>
    public class Keyboard2 : Form
    {
        #region SCROLL TEXTBOX

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        private const int EM_SCROLLCARET = 0x00B7;

        #endregion

        #region GLOBALS
        /// <summary>
        /// Designer container; nothing here assigns it, so Dispose only touches it when it is
        /// non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// With System.Windows.Forms in scope this is the Forms timer, which raises Tick on the UI
        /// thread, so the tick handler can write to lblTime directly. Its Enabled flag also marks
        /// whether a test is running, and EndTest checks that flag first.
        /// </summary>
        Timer timer = new Timer();
        /// <summary>
        /// Shared generator used by NextWord to pick a random index into the selected list.
        /// </summary>
        Random rnd = new Random();
        /// <summary>
        /// Maps each drawn key's lowercase character (digits, letters, and ' ' for the space bar)
        /// to its button. BuildKeyboard fills it and TxtInput_KeyPress looks it up with the
        /// lowercased typed character, so both sides must use lowercase to match.
        /// </summary>
        Dictionary<char, Button> keyButtons = new Dictionary<char, Button>();
        ComboBox cmbRow, cmbTime;
        Button btnStart, btnSubmit, btnExport;
        TextBox txtTarget, txtInput; // target = display word  textbox 
        Label lblResult, lblTime;
        Panel panel1, panel2;
        PictureBox leftHand, rightHand;
        /// <summary>
        /// Finger dots, hidden until HighlightFinger shows one. On each hand, dot 1 belongs to the
        /// outermost key column and dot 5 to the innermost, matching the x positions set in
        /// BuildHands.
        /// </summary>
        PictureBox dotL1, dotL2, dotL3, dotL4, dotL5;
        PictureBox dotR1, dotR2, dotR3, dotR4, dotR5;

        /// <summary>
        /// Per-test state: StartTest zeroes totalWords and wrongWords and each space bumps them.
        /// timeLeft holds the remaining seconds and drops by one per tick; EndTest reads all three.
        /// </summary>
        int totalWords = 0, wrongWords = 0, timeLeft;
        /// <summary>
        /// The word the user must type. It is empty until the first NextWord call, and it is
        /// compared as a whole word on space and as a prefix on every other key.
        /// </summary>
        string currentWord = "";
        #endregion

        /// <summary>
        /// Keys must equal the exact strings in cmbRow's items, because NextWord uses the selected
        /// item's text as the key. Renaming an item without renaming its key makes the dictionary
        /// indexer throw KeyNotFoundException when a test starts. Entries that occur more than once
        /// in a list, such as "oiler" and "ozzie" under "Top", are drawn proportionally more often.
        /// </summary>
        Dictionary<string, List<string>> wordSets = new Dictionary<string, List<string>>()
{
    { "Home", new List<string>()
    {
        "salad","salsa","falls","shall","glass","flash","flask","flags","galls","gasjs","gazjd","gazjs","gaffs","gaffj",
        "gagjd","gagjg","gasld","halls","hasgd","hasgd","halal","haljs","hjals","hjals","hjags",
        "hjags","hjavd","jadjd","jadjs","jasls","jjlld","jjlls","jjdjl","jldgs","jldls","jkkjs","jklld",
        "kaljs","kalla","kagma","kadak","kldls","kldls","kjlls","kjlls",
        "lacjd","lacjs","lacks","laddd","ladjn","ladlj","lagjg","lakjs","lambs","lamls","lands","lanjs","lalsj","laggj",
        "lasjg","ljasj","ljash","ljasg","ljals",
        "ljagn","ljags","lldks","ljvjl","ljvjg","lkafs", "lkams", "lkans", "lkads", "lkafs", "lkcal", "lkcks",
        "lkdgj", "lkfgs", "lkgsc", "lkksj","lkssd","lkdsd",
        "safjg","safjs","sagas","sagjs","sasls",
        "sasng","salgd","sands","sandd","sassd","sadcj","savjs","savjg","savkg","sjals",
        "sjams","sjags","sjags","sldds","sldks","sldms","sjlls","sjnsj","sjgfs","sjgvj","sjgdl","sjvjn",
        "shadj", "shadd", "shafg", "shakj", "shakd", "shalj", "shall", "shamj", "shalj", "shagj", "shagk", "shagl", "shavj", "shjaf",
        "shjag", "shldn", "shldg", "shldg", "shjlf", "shjll", "shsfg", "shsnj", "shsnd", "shsgj", "shkck", "shknj", "shkkg", "shkgj",
        "shkgg", "shkdg", "shkdn", "shkds", "shgjd", "shgjd", "shgdb", "shgdg", "ssdjd", "ssdjs", "ssjgj", "ssghg", "ssncj", "ssgjn", "ssgjd", "ssgjs",
        "ssxgh", "ssxgd", "sszjd", "sszjs", "sksll", "sksjs", "sksff", "skdll", "slack", "slasn", "slakj", "slams", "slang", "slang", "slash",
        "slagj", "slavj", "slldk", "slldl", "slldg", "sljlg", "slscj", "slsck",
        "slsdj", "slklj", "slksh", "slkgh", "sldml", "small", "smagg", "smash", "smjll", "smjlg", "smslj", "smsgk", "smsgj", "smsgh", "smkkj",
        "snack", "snasl", "snakj", "snagj", "snagl", "snjak", "snldg", "snsff", "snslj", "snkkl", "snkgj", "snkgg", "snkdd", "sklsd",
        "sklvj", "sknag", "skggd", "skdnd", "skdgh", "slacj", "sladj", "slagj", "slagk", "sljak", "sljag", "slldd", "sljll", "sljnd", "sljng",
        "slscj", "slskj", "slsll", "slslg", "slsnj", "slsgj", "sllsg", "slkkj", "slkgg", "slkdg", "slgad", "sgack", "sgaff", "sgagj", "sgasn",
        "sgakj", "sgalj", "sgall", "sgaml", "sgand", "sgagj", "sgagk", "sgagg", "sgash", "sgagj", "sgjad", "sgjal", "sgjam", "sgldl", "sgldl", "sgldg", "sgjsn",
        "sgjgn", "sgsck", "sgsff", "sgsll", "sgsng", "sgsnk", "sgsng", "sgkck", "sgklj", "sgknj", "sgkkl", "sgkgj", "sgkgm", "sgkgd", "sgkvj",
        "sggal", "sggad", "sggsl", "sgdck", "sgddd", "sgdff", "sgdlj", "sdgag", "sdsgj", "sdnnd", "sdljg",
        "sdggj", "sdjag", "sdjag", "sdldl", "sdldg", "sdjll", "sdjlg", "sdsfg", "sdsng", "sdkgd",
        "gablj", "gakjn", "gakjg", "galks", "galld", "gamjd", "gamjg", "gamjs", "ganks", "galjs",
        "gasks", "gasgj", "gasgd", "gjach", "gjaks", "gjams", "gjags", "gjasj", "gldgh", "gjlls",
        "gjnds", "gjnsj", "gjgms", "gjsgs", "ghank", "ghjfg", "ghjsg", "ghjmj", "ghjgj", "ghjsj", "ghsck",
        "ghsjf", "ghsng", "ghsnk", "ghsgd", "ghksj", "ghgld", "ghgjd", "ghgkd", "ghdmb",
        "gsgjg", "gsghg", "gsljs", "gsmjs", "gsgjd", "gsgjs", "gsglj", "gkasg", "gkdad", "gkkjn", "gknjs",
        "gkkls", "gkkgh", "gklsc", "gkgal", "gkdch", "gkdgh", "gkdjg", "gkxsc", "ggacj", "ggack", "ggadj", "ggasl", "ggasn", "ggjag",
        "ggjnd", "ggsal", "ggsbj", "ggsck", "ggsjd", "ggsjs", "ggdck", "ggdld",
        "ggdsg", "ggdgh", "gdscj", "gdssg", "gdljd", "gdljs", "dndjg", "dnskn", "dngsl", "dlljg", "dsagj",
        "dsdal", "valdj", "vsdjk", "vsssg", "vsgal", "vkscj", "dagjs", "dassg", "dasgj", "dagch", "dagjg", "dhldl", "dhjgj", "dhsch",
        "dhslj", "dhsgj", "dhklj", "dhksj", "dkman", "dkmjn", "dkgld", "dkggd", "dkggh", "dkdld", "dkdnd", "dgsgj", "dgkng", "dsjld",
        "dkdng", "dkdgh"
    }},
    { "Top", new List<string>()
    {
        "query","queue","queer","quiet","quite","quote","quota","outer","route","router",
        "write","wrote","power","tower","lower","owner","rower",
        "worry","worst","worth","wrist","wring","wrung","wrote","wryer","wryly",
        "weary","weird","weigh","weeps","weeds","weedy","weels","weirs","weeps","weepy",
        "weest","weety","wheys","where","which","while","white","whole","whose","wiper",
        "wired","wires","wiser","wispy","witch","witty","woven","wooer","woody","woofs",
        "words","wordy","works","world","wormy","worse","worst","worth","would","wound","woven",
        "wrack","wraps","wrapt","wreck","wrens","wrest","wrick","wried","wries",
        "wring","wrist","write","wrong","wrote","wroth","youth","young","yours","yours","youse",
        "yowes","yowls","yipes","yoked","yokel","yokes","yolks","yores","yours","yourt","youth","yowee","yowie","yield","yields",
        "yearn","years","yeast","yeets","yepes","yerks","yipes","yippy",
        "query","query","queue","queer","quiet","quite","quote","quota","quipu","quire",
        "quirk","quirky","quoit","quoll","quoth","quipo","quops","quory","quays","queen",
        "quean","queer","quell","quern","query","quest","queue","quick","quids","quiet",
        "quite","quits","quoin","quoit","quota","quote","quoth","outer","outed","outer",
        "route","routed","router","routs","rouse","roust","rowed","rowel","rowen","rower","rowdy","rowan","rower","rowel",
        "power","pored","pores","poser","poets","poetry","point","poise","poker",
        "polar","pored","poser","pours","pouty","power","powys","powny","poynt","proer",
        "prone","prove","proxy","pryer","pries","prior","prion","prove","proved",
        "prowl","prows","prows","pryer","pries","prior","prion","upper","upter","uprey",
        "uptie","upton","upway","uredo","ureic","ureid","ureas","urged","urges","urger",
        "urine","urite","urope","utero","utter","utter","uteri","utero","oiler","oiled",
        "oiler","oiler","oiler","oiler","oiler","oiler","oiler","oiler","opera","opine","opium","opted","opter","optic","optio","orate","orbit","order","organ",
        "other","otter","ouija","ought","ounce","outer","ovary","ovate","overt","overt",
        "owner","owlet","owter","oxide","oxime","oxlip","oxter","oxyde","ozone",
        "ozzie","ozzie","ozzie","ozzie","ozzie","ozzie","ozzie","ozzie","ozzie","ozzie"
    }},
    { "Bottom", new List<string>()
    {
        "zxbcx","zznxm","zxxbb","zzxxb","zxxxb","zznxn","zznxx","zzzmx","zzzmb","zzncx",
        "zxbcx","zxbbx","zxbbb","zznnx",
        "zxxbb","zxxbb","zznxm","zznxn",
        "zxbcx","zxbcx",
        "bzxxx","bzxxn","bzxxc","bzxxn","bzxxb","bzxbx","bzxzb","bzxxc","bzxxx",
        "bzxxc",
        "mzxxx","mzxxn","mzxxc","mzxbx","mzxzn","mzxxx","mzxxn","mzxxc",
        "mzxbx","mzxxx",
        "vxxxn","vxxxc","vxxxx","vxxmb","vxxzn","vxxxn","vxxxc","vxxxx",
        "vxxmb","vxxxn",
        "vzbxx","vzbxn","vzbxc","vzvzn","vzxxn","vznxn","vznxx",
        "vznbm","vznzx","vzxxc",
        "bmzzm","bmzzn","bmzzn","bmzcn","bmzcx","bmxzx","bmxnn","bmxnm",
        "bmznm","bmzcm","bmznx","bmzzm",
        "bczzm","bczcn","bcznn","bcznm","bcznb","bcxvx","bcxvz",
        "bcxcm","bznbx","bznxx","bznxn","bznxb","bznnz","bznnz","bznnz","bznnx",
        "bznnb","bznnb","bxnmz","bxnmx","bxnmb","bxnnx","bxnnb","bxnnx","bxnnb","bznnz","bznnx","bznnz",
        "mxnnz","mxnnx","mxnnb","mxnzc",
        "mxnmb","mxnxn","mxnxx","mxnnx",
        "mxnnb","mxnnz","mznxx","mznxn","mznxc",
        "mznzc","mznbb","mznbx","mznbb",
        "mznbx","mzxxc","mzxxn",
        "mznxb","mznmx","mznmb","mznbn","mzznb","mzznx","mzznb","mzzxx",
        "mzznx","mzznb","mzvxn","mzvxc","mzvxx","mzvzx","mzvzx","mzvzx","mzvxc","mzvxx","mzvxn","mzvzx",
        "nzbmx","nzbmb",
        "nznxx","nznxn",
        "nzxxx","nzxxn","nzxxb","nzbxx",
        "nzbxn","nzvxm","nzvxm","nzvxm","nzvxm","nznmx","nznnb","nznzn","nznxx","nznxc","nznxx",
        "nznxc",
        "zxbbx","zxbcx","zxbcx","zxbcx","zznxm","zznxn","zznxx","zzzmx","zzzmb","zxxbb","bzxxx",
        "bzxxn",
        "bzxxc","mzxxx","mzxxn","mzxxc","vxxxn","vxxxc","vzbxx","vzvzn","bmzzm","bmzzn",
        "bmzcn","bmzcx","bmxzx","bmxnm","bmznm","bmzcm","bmznx","bczzm","bczcn","bcznn",
        "bcznm","bcznb","bcxvx","bcxvz","bznbx","bznxx","bznxn","bznxb",
        "mxnnz","mxnnx","mxnnb","mxnzc","mxnmb","mznxx","mznxn","mznxc","mznzc","mznbb","mznxb",
        "mznmx","mznbn","mzznb","mzznx","mzzxx","mzznx","mzznb","mzvxn","mzvxc","nzbmx","nzbmb",
        "nznxx","nzxxn","nzbxx","nzbxn",
        "nzvxm","nznmx","nznxx","nznxc","zxxbb","zznxm","zznxx","zzzmx",
        "bzxxn","bzxxc","mzxxx","mzxxn",
        "vxxxn","vxxxc","vzvzn","vzxxn","vznbm","bmzzm","bmzzn","bmzcn",
        "bmxnm","bmznm","bmzcm","bmznx","bczcn","bcznn","bcznm","bcznb",
        "bcxvx","bznbx","bznxx","bznnz","bznnx","bxnmz","bxnmx","bxnnx",
        "bznnz","bznnx","mxnnz","mxnnx","mxnnb","mxnzc","mxnmb","mznxx",
        "mznxc","mznzc","mznbb","mznxb","mznmx","mznbn","mzznb","mzzxx",
        "mzznx","mzvxc","mzvxx","mzvzx","nzbmx","nznxx","nzxxx","nzbxx",
        "nzvxm","nznnb","nznxx","zxbcx"
    }},
    { "Numeric", new List<string>()
    {
        "10234","45891","73925","86420","59317","28465","91736","64028","35179","78214",
        "46932","81547","23098","67415","92840","14576","39082","75641","81920","56273",
        "30495","68712","94380","12057","47826","73590","26481","80934","51267","69041",
        "23875","97412","65389","41720","86531","70942","58136","34697","92015","76483",
        "13579","24680","35791","46802","57913","68024","79135","80246","91357","12468",
        "23579","34680","45791","56802","67913","78024","89135","90246","11357","22468",
        "33579","44680","55791","66802","77913","88024","99135","10246","21357","32468",
        "43579","54680","65791","76802","87913","98024","19135","20246","31357","42468",
        "53579","64680","75791","86802","97913","18024","29135","30246","41357","52468",
        "63579","74680","85791","96802","17913","28024","39135","40246","51357","62468",
        "73579","84680","95791","16802","27913","38024","49135","50246","61357","72468",
        "83579","94680","15791","26802","37913","48024","59135","60246","71357","82468",
        "93579","14680","25791","36802","47913","58024","69135","70246","81357","92468",
        "10357","21468","32579","43680","54791","65802","76913","87024","98135","19246",
        "20357","31468","42579","53680","64791","75802","86913","97024","18135","29246",
        "30357","41468","52579","63680","74791","85802","96913","17024","28135","39246",
        "40357","51468","62579","73680","84791","95802","16913","27024","38135","49246",
        "50357","61468","72579","83680","94791","15802","26913","37024","48135","59246",
        "60357","71468","82579","93680","14791","25802","36913","47024","58135","69246",
        "70357","81468","92579","13680","24791","35802","46913","57024","68135","79246",
        "80357","91468","12579","23680","34791","45802","56913","67024","78135","89246",
        "90357","11468","22579","33680","44791","55802","66913","77024","88135","99246",
        "10468","21579","32680","43791","54802","65913","76024","87135","98246","19357",
        "20468","31579","42680","53791","64802","75913","86024","97135","18246","29357",
        "30468","41579","52680","63791","74802","85913","96024","17135","28246","39357",
        "40468","51579","62680","73791","84802","95913","16024","27135","38246","49357",
        "50468","61579","72680","83791","94802","15913","26024","37135","48246","59357",
        "60468","71579","82680","93791","14802","25913","36024","47135","58246","69357",
        "70468","81579","92680","13791","24802","35913","46024","57135","68246","79357",
        "80468","91579","12680","23791","34802","45913","56024","67135","78246","89357",
        "90468","11579","22680","33791","44802","55913","66024","77135","88246","99357",
        "10579","21680","32791","43802","54913","65024","76135","87246","98357","19468",
        "20579","31680","42791","53802","64913","75024","86135","97246","18357","29468",
        "30579","41680","52791","63802","74913","85024","96135","17246","28357","39468",
        "40579","51680","62791","73802","84913","95024","16135","27246","38357","49468",
        "50579","61680","72791","83802","94913","15024","26135","37246","48357","59468",
        "60579","71680","82791","93802","14913","25024","36135","47246","58357","69468",
        "70579","81680","92791","13802","24913","35024","46135","57246","68357","79468",
        "80579","91680","12791","23802","34913","45024","56135","67246","78357","89468",
        "90579","11680","22791","33802","44913","55024","66135","77246","88357","99468",
        "10680","21791","32802","43913","54024","65135","76246","87357","98468","19579",
        "20680","31791","42802","53913","64024","75135","86246","97357","18468","29579",
        "30680","41791","52802","63913","74024","85135","96246","17357","28468","39579",
        "40680","51791","62802","73913","84024","95135","16246","27357","38468","49579"
    }},
    { "All", new List<string>()
    {
        "apple","brave","chair","dream","eagle","flame","grape","house","input","joker",
        "knife","lemon","magic","night","ocean","pride","queen","river","stone","table",
        "unity","vivid","world","xenon","young","zebra","angel","bread","cloud","dance",
        "earth","fruit","giant","heart","image","jolly","karma","light","model","noble",
        "orbit","peace","quick","round","smile","trust","urban","voice","water","yield",
        "zonal","actor","basic","candy","delta","event","faith","glory","happy","ideal",
        "judge","kitty","laser","metal","novel","offer","panel","quiet","royal","solid",
        "theme","upper","visit","worry","xylem","yearn","zesty","adopt","blend","crisp",
        "drive","enter","flash","green","honor","issue","joint","known","limit","march",
        "north","order","plant","quote","reach","sharp","teach","usage","value","whale",
        "amber","bloom","creek","doubt","elite","force","grand","hover","index","jeans",
        "knock","layer","minor","nurse","olive","pilot","quest","rural","sweet","tiger",
        "under","vital","wheat","youth","angle","brick","crowd","draft","equal","frame",
        "grant","habit","inner","japan","kneel","liver","motor","oasis","proud","rider",
        "sugar","track","union","voter","wrist","alert","boost","charm","dairy","eager",
        "fancy","human","irony","jelly","knees","lucky","mango","never","overt","piano",
        "ranch","scale","tempo","woven","yacht","adapt","beach","civic","demon","frost",
        "glide","honest","legal","moral","nasty","occur","plain","rapid","score","topic",
        "wiser","arise","blunt","climb","drown","eject","flute","grind","haste","jewel",
        "knead","laugh","mirth","opera","prize","rough","serve","touch","vocal","widen",
        "agile","brisk","craft","drift","exact","flock","grace","honey","jumpy","logic",
        "merit","rival","smart","train","vigor","witty","asset","baker","cable","debug",
        "faith","giant","heart","image","label","magic","noble","ocean","power","quiet",
        "royal","stone","trust","unity","voice","world","actor","blend","cloud","dream",
        "earth","fruit","grand","hover","issue","joint","kneel","light","model","novel",
        "order","plant","quote","reach","sharp","teach","urban","value","whale","amber",
        "bread","creek","doubt","enter","force","green","honor","index","knock","layer",
        "minor","nurse","olive","pilot","quest","round","sweet","tiger","under","vivid",
        "wheat","angel","brick","chair","delta","event","flash","grape","house","input",
        "joker","knife","lemon","magic","night","ocean","pride","queen","river","stone",
        "table","unity","world","zebra","adore","bingo","cargo","decay","eager","fable",
        "gamer","haste","icing","jaunt","karma","linen","medal","nerve","oxide","punch",
        "quirk","risky","salty","tempo","udder","vivid","woven","xenon","young","zesty",
        "abide","bride","crane","daisy","eclat","fibre","gloom","hound","inbox","jazzy",
        "koala","latch","mover","ninth","opine","perky","quilt","rally","shiny","thick",
        "usage","vixen","wrath","yearn","zonal","acorn","bison","caper","deter","eagle",
        "focal","gazer","hinge","inlet","joint","kneel","lumen","mixer","noble","overt",
        "payer","quest","riper","siren","tasty","ultra","voter","woven","xylem","zebra"
    }}
};
        #region CON

        /// <summary>
        /// Helper whose DesignBorder is called from the Paint handler.
        /// </summary>
        Common Com = new Common();
        DefaultLoader Con = new DefaultLoader();

        #endregion

        public Keyboard2()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so its Name and client size replace the ones just
            // set there; the ClientSize assignment below then replaces that size again, since the
            // last assignment wins.
            InitializeComponent1();
            this.Text = "Typing Pilot";
            ClientSize = new System.Drawing.Size(1200, 780); // Resize window if needed for layout

            // The build order only decides the order in which controls are added. BuildResult runs
            // last, but the Start, Submit and Export handlers wired in BuildTop read lblResult
            // only after the constructor has finished, so the label exists by then.
            BuildTop();
            BuildText();
            BuildHands();
            BuildKeyboard();
            BuildResult();

            // One second per tick, because the countdown subtracts exactly one from timeLeft on
            // each tick.
            timer.Interval = 1000;
            timer.Tick += (s, e) =>
            {
                timeLeft--;
                // Example: with 5 minutes chosen, timeLeft starts at 300, and the first tick
                // leaves 299, shown as "4 : 59". Seconds are not zero-padded, so 65 seconds left
                // shows as "1 : 5".
                int minutes = timeLeft / 60;
                int seconds = timeLeft % 60;
                lblTime.Text = minutes + " : " + seconds.ToString();
                // Reaching zero ends the test through the same EndTest used by Submit. Inside a
                // tick the timer is still enabled, so EndTest passes its guard and stops the
                // timer, and timeLeft is not pushed below zero.
                if (timeLeft <= 0) EndTest();
            };
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container and the countdown timer are disposed here; controls added to
            // Controls are disposed by the base form.
            if (disposing) timer.Dispose();
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets window-level properties and wires Load, Paint and KeyDown. KeyPreview lets the
        /// form's KeyDown see Esc even while a text box or button has focus.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Keyboard2));
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(596, 365);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "Keyboard2";
            this.Text = "Typing Pilot";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.Keyboard2_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Keyboard2_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Keyboard2_KeyDown);
            this.ResumeLayout(false);
        }

        #region TOP
        /// <summary>
        /// Creates the list and duration pickers, the Start, Submit and Export buttons, the
        /// countdown label and two colored panels, then routes the buttons to StartTest, EndTest
        /// and ExportResult.
        /// </summary>
        void BuildTop()
        {
            // Choose-only lists: Mono's editable list loses its choice on Esc.
            cmbRow = new ComboBox() { Location = new System.Drawing.Point(20, 20), Width = 130, DropDownStyle = ComboBoxStyle.DropDownList };
            // These strings double as wordSets keys, and index 1 ("Top") is the preselected list.
            cmbRow.Items.AddRange(new string[] { "Home", "Top", "Bottom", "Numeric","All" });
            cmbRow.SelectedIndex = 1;

            cmbTime = new ComboBox() { Location = new System.Drawing.Point(170, 20), Width = 80, DropDownStyle = ComboBoxStyle.DropDownList };

            // Common.islicenceValid decides which durations are offered. When it returns 0, only 1
            // and 5 minutes are listed with 5 preselected; otherwise eight choices from 1 to 60
            // are listed with 10 preselected. The values are minutes, and StartTest and EndTest
            // multiply the chosen text by 60.
            if (Common.islicenceValid() == 0)
            {
                cmbTime.Items.AddRange(new string[] { "1", "5" });
                cmbTime.SelectedIndex = 1;
            }
            else
            {
                cmbTime.Items.AddRange(new string[] { "1", "5", "10", "20", "30", "40", "50", "60" });
                cmbTime.SelectedIndex = 2;
            }

            btnStart = new Button() { Text = "Start", Location = new System.Drawing.Point(270, 18) };
            btnSubmit = new Button() { Text = "Submit", Location = new System.Drawing.Point(340, 18) };
            btnExport = new Button() { Text = "Export", Location = new System.Drawing.Point(420, 18) };
            // Shows "00:00" until the first timer tick rewrites it in the "minutes : seconds"
            // form.
            lblTime = new Label() { Text = "00:00", Location = new System.Drawing.Point(500, 20), Width = 100, Font = new Font("Segoe UI", 10, FontStyle.Bold) };

            // Placed at x 1215, right of the 1200-pixel client width set in the constructor, so it
            // only comes into view when the form is wider than that, as when Load maximizes it.
            panel1 = new Panel()
            {
                Location = new System.Drawing.Point(1215, 0),
                Size = new System.Drawing.Size(160, 700), // Full height
                BackColor = System.Drawing.Color.FromArgb(204, 255, 255),
                Padding = new Padding(3) // inner spacing
            };

            // Strip at y 670, below the space bar, which ends at y 594 (360 + 4 × 48 + 42).
            panel2 = new Panel()
            {
                Location = new System.Drawing.Point(0, 670), // Full width, below keyboard
                Size = new System.Drawing.Size(1220, 40),    // Width covers keyboard
                BackColor = System.Drawing.Color.FromArgb(204, 255, 255),
                Padding = new Padding(3)
            };

            // Submit and a countdown reaching zero both end in EndTest, so a test finishes the
            // same way by either route.
            btnStart.Click += (s, e) => StartTest();
            btnSubmit.Click += (s, e) => EndTest();
            btnExport.Click += (s, e) => ExportResult();

            Controls.AddRange(new Control[] { cmbRow, cmbTime, btnStart, btnSubmit, btnExport, lblTime, panel1, panel2 });
        }

        /// <summary>
        /// Saves the result text, with a header and the current local time, to a .txt file the user
        /// chooses. File.WriteAllText replaces any existing file at that path. If no test has
        /// finished yet, lblResult is empty and only the header and time are written.
        /// </summary>
        void ExportResult()
        {
            try
            {
                SaveFileDialog sf = new SaveFileDialog();
                sf.Filter = "Text Files (*.txt)|*.txt";
                sf.Title = "Save Result File";
                sf.FileName = "Result.txt"; // default name

                if (sf.ShowDialog() == DialogResult.OK)
                {
                    // Lines are separated with bare "\n", and each following line begins with a
                    // space, exactly as written here.
                    System.IO.File.WriteAllText(sf.FileName, "Typing Pilot \n Date & Time --> " + DateTime.Now.ToString() +"\n Result --> "+ lblResult.Text);
                    MessageBox.Show("File saved successfully!");
                }
                sf.Dispose();

            }
            catch (Exception ex)
            {
                // Any failure from the dialog or the write, such as a locked or read-only file, is
                // shown to the user as the full exception text instead of propagating.
                MessageBox.Show(ex.ToString());
            }

        }
        #endregion

        #region TEST

        /// <summary>
        /// Builds two stacked text boxes of equal width, both at x 20 and in the same monospaced
        /// font, so each typed character sits under the matching character of the target word.
        /// </summary>
        void BuildText()
        {
            // Read-only, so NextWord is the only place that changes the word shown.
            txtTarget = new TextBox()
            {
                Location = new System.Drawing.Point(20, 50),
                Width = 1150,
                Font = new System.Drawing.Font("Consolas", 16),
                ReadOnly = true,
            };


            txtInput = new TextBox()
            {
                Location = new System.Drawing.Point(20, 95),
                Width = 1150,
                Font = new System.Drawing.Font("Consolas", 16)
            };

            // All scoring and key feedback run from KeyPress, which fires before the character is
            // inserted into the box.
            txtInput.KeyPress += TxtInput_KeyPress;

            Controls.AddRange(new Control[] { txtTarget, txtInput });
        }
        #endregion

        #region HANDS

        /// <summary>
        /// Places the two hand images and ten hidden finger dots. The dots sit at y 135, just above
        /// the hands at y 150, and HighlightFinger toggles them.
        /// </summary>
        void BuildHands()
        {
            leftHand = new PictureBox()
            {
                Image = Properties.Resources.left,
                Location = new System.Drawing.Point(20, 150),
                SizeMode = PictureBoxSizeMode.AutoSize
            };

            rightHand = new PictureBox()
            {
                Image = Properties.Resources.right,
                Location = new System.Drawing.Point(760, 150),
                SizeMode = PictureBoxSizeMode.AutoSize
            };

            // Left dots run left to right: dotL1 at x 50 serves the a, q, z column and dotL5 at x
            // 180 serves the g, t, b column.
            dotL1 = new PictureBox()
            {
                Image = Properties.Resources.dot,
                Location = new System.Drawing.Point(50, 135),
                Size = new System.Drawing.Size(14, 14),
                Visible = false
            };

            dotL2 = new PictureBox()
            {
                Image = Properties.Resources.dot,
                Location = new System.Drawing.Point(85, 135),
                Size = new System.Drawing.Size(14, 14),
                Visible = false
            };

            dotL3 = new PictureBox()
            {
                Image = Properties.Resources.dot,
                Location = new System.Drawing.Point(120, 135),
                Size = new System.Drawing.Size(14, 14),
                Visible = false
            };

            dotL4 = new PictureBox()
            {
                Image = Properties.Resources.dot,
                Location = new System.Drawing.Point(150, 135),
                Size = new System.Drawing.Size(14, 14),
                Visible = false
            };

            dotL5 = new PictureBox()
            {
                Image = Properties.Resources.dot,
                Location = new System.Drawing.Point(180, 135),
                Size = new System.Drawing.Size(14, 14),
                Visible = false
            };

            // Right dots are numbered from the right, mirroring the left hand: dotR1 at x 930
            // serves the p column and dotR5 at x 780 serves the h, y, n column.
            dotR1 = new PictureBox()
            {
                Image = Properties.Resources.dot,
                Location = new System.Drawing.Point(930, 135),
                Size = new System.Drawing.Size(14, 14),
                Visible = false
            };

            dotR2 = new PictureBox()
            {
                Image = Properties.Resources.dot,
                Location = new System.Drawing.Point(890, 135),
                Size = new System.Drawing.Size(14, 14),
                Visible = false
            };

            dotR3 = new PictureBox()
            {
                Image = Properties.Resources.dot,
                Location = new System.Drawing.Point(850, 135),
                Size = new System.Drawing.Size(14, 14),
                Visible = false
            };

            dotR4 = new PictureBox()
            {
                Image = Properties.Resources.dot,
                Location = new System.Drawing.Point(815, 135),
                Size = new System.Drawing.Size(14, 14),
                Visible = false
            };

            dotR5 = new PictureBox()
            {
                Image = Properties.Resources.dot,
                Location = new System.Drawing.Point(780, 135),
                Size = new System.Drawing.Size(14, 14),
                Visible = false
            };

            Controls.AddRange(new Control[]
            {
                leftHand, rightHand,
                dotL1,dotL2,dotL3,dotL4,dotL5,
                dotR1,dotR2,dotR3,dotR4,dotR5
            });
        }
        #endregion

        #region KEYBOARD

        /// <summary>
        /// Lays out four rows of 42-pixel keys with a 6-pixel gap, so each key advances 48 pixels.
        /// Every row starts at x 300, giving rows at y 360, 408, 456 and 504.
        /// </summary>
        void BuildKeyboard()
        {
            int startX = 300;
            int startY = 360;
            int w = 42, h = 42, gap = 6;

            string[] rows = { "1234567890", "QWERTYUIOP", "ASDFGHJKL", "ZXCVBNM" };

            int y = startY;
            foreach (string row in rows)
            {
                int x = startX;
                foreach (char c in row)
                {
                    Button b = new Button
                    {
                        Text = c.ToString(),
                        Size = new System.Drawing.Size(w, h),
                        Location = new System.Drawing.Point(x, y)
                    };
                    Controls.Add(b);
                    // Stored under the lowercase character so letter keys match typed characters
                    // after TxtInput_KeyPress lowercases them; ToLower leaves digits unchanged.
                    keyButtons[char.ToLower(c)] = b;
                    x += w + gap;
                }
                y += h + gap;
            }

            // Enter key aligned to ASDFGHJKL row
            Button enterBtn = new Button
            {
                Text = "ENTER",
                Size = new System.Drawing.Size(90, h),
                Location = new System.Drawing.Point(startX + (w + gap) * 10, startY + (h + gap) * 2) // X and Y of ASDFGH row
            };
            // Enter sits at x 300 + 48 × 10 = 780 and y 360 + 48 × 2 = 456. The nine-key row ends
            // at x 726, which leaves a gap before it. Enter is not put in keyButtons, so typing
            // never colors it.
            Controls.Add(enterBtn);

            // SPACE BAR (below)
            Button spaceBtn = new Button
            {
                Text = "SPACE",
                Size = new System.Drawing.Size(320, h),
                Location = new System.Drawing.Point(startX + w * 2, startY + (h + gap) * 4) // below the key rows
            };
            // Space bar at x 300 + 2 × 42 = 384 and y 360 + 4 × 48 = 552, one row below the last
            // letter row.
            Controls.Add(spaceBtn);
            // Registered under ' ', but TxtInput_KeyPress handles a space and returns before the
            // flash lookup, so typing does not color the space bar.
            keyButtons[' '] = spaceBtn;
        }

        #endregion

        #region RESULT

        /// <summary>
        /// Summary label on the top row. EndTest writes the result here, and both ExportResult and
        /// the history line read it back.
        /// </summary>
        void BuildResult()
        {
            lblResult = new Label()
            {
                Location = new System.Drawing.Point(550, 20),
                Width = 1500,
                Font = new Font("Segoe UI", 10, FontStyle.Bold)
            };
            Controls.Add(lblResult);
        }

        #endregion

        #region LOGIC

        string KeySource()
        {
            if (cmbRow.SelectedIndex == 0) return "qwertyuiop";
            if (cmbRow.SelectedIndex == 1) return "asdfghjkl";
            if (cmbRow.SelectedIndex == 2) return "zxcvbnm";
            return "abcdefghijklmnopqrstuvwxyz "; // include space
        }

        /// <summary>
        /// The order matters: the input is enabled and cleared, the result text and counters are
        /// reset and the pickers locked before the timer starts, and NextWord runs last to show the
        /// first word. Locking cmbTime keeps the duration that EndTest re-reads from cmbTime.Text
        /// equal to the one used here.
        /// </summary>
        void StartTest()
        {
            txtInput.Enabled = true;
            txtInput.Focus();
            txtInput.Clear();
            lblResult.Text = "";
            cmbRow.Enabled = cmbTime.Enabled = false;
            totalWords = wrongWords = 0;
            // cmbTime is a choose-only list of whole numbers, so int.Parse always gets digits;
            // choosing 5 gives timeLeft 300.
            timeLeft = int.Parse(cmbTime.Text) * 60;
            timer.Start();
            NextWord();
        }

        /// <summary>
        /// Draws an index from 0 to Count - 1 in the list named by the selected row item, shows
        /// that word, and empties the input for the next attempt.
        /// </summary>
        void NextWord()
        {
            string selectedRow = cmbRow.SelectedItem.ToString();
            currentWord = wordSets[selectedRow][rnd.Next(wordSets[selectedRow].Count)];
            txtTarget.Text = currentWord;
            txtInput.Clear();
        }

        /// <summary>
        /// Handles one typed character. A space scores the word and moves on. Any other character
        /// is checked as the next character of the target, flashed on its key if one exists, and
        /// mapped to a finger dot.
        /// </summary>
        private void TxtInput_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lowercasing lets uppercase input find the lowercase keyButtons entries.
            char pressed = char.ToLower(e.KeyChar);

            // SPACE pressed → advance to next word
            if (pressed == ' ')
            {
                totalWords++;
                // The word counts as right only if the trimmed input equals the target exactly,
                // case included. A space pressed on an empty box still counts as one word and as a
                // wrong one.
                if (txtInput.Text.Trim() != currentWord)
                    wrongWords++;

                NextWord(); // load next word
                // Marking the space handled keeps it out of the text box, which NextWord has
                // already cleared.
                e.Handled = true;
                return;
            }

            // KeyPress runs before insertion, so the text after this key is the current text plus
            // pressed. Example: with target "quiet" and box "qu", pressing 'i' gives "qui", a
            // prefix, so ok is true; pressing 'x' gives "qux", so ok is false. Backspace arrives
            // as a control character, which fails this test but has no key button.
            bool ok = currentWord.StartsWith(txtInput.Text + pressed);

            // Highlight key: LightGreen for correct key, Red otherwise
            if (keyButtons.ContainsKey(pressed))
            {
               keyButtons[pressed].BackColor = ok ? Color.LightGreen : Color.Red;

              // Each highlighted keystroke gets its own timer, which fires once after 150 ms, sets
              // that key back to white, then stops and disposes itself. The lambda captures
              // pressed, so the right key is reset even if more keys are typed in between.
              System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
              t.Interval = 150; // milliseconds
              t.Tick += (s, ev) =>
                {
                  keyButtons[pressed].BackColor = Color.White; // revert
                  t.Stop();
                  t.Dispose();
                };
                 t.Start();
            }

            // Highlight corresponding finger
            HighlightFinger(pressed);
        }
        void EndTest()
        {
            // Submit outside a running test changes nothing and writes no history.
            if (!timer.Enabled) return;
            // Stopping here also clears timer.Enabled, so a second Submit or a late tick returns
            // at the guard above instead of scoring twice.
            timer.Stop();
            // Rates divide by the minutes the clock has run, at least one second, so pressing
            // Submit early is scored on the time used. Example: a full 5 minutes, 120 words, 12
            // wrong gives gross 24.00, net 21.60 and accuracy 90.00%.
            double minutes = Math.Max(1, int.Parse(cmbTime.Text) * 60 - timeLeft) / 60.0;
            // Early Submit example: with 5 minutes chosen, Submit after 30 seconds (timeLeft 270)
            // with 10 words typed, 2 of them wrong, gives minutes 0.5, gross 20.00 and net 16.00.
            double gross = totalWords / minutes;
            double net = (totalWords - wrongWords) / minutes;
            // With no words typed, accuracy is reported as 100 instead of dividing by zero. The
            // example above gives 8 / 10 × 100 = 80.00%.
            double acc = totalWords == 0 ? 100 : (double)(totalWords - wrongWords) / totalWords * 100;

            lblResult.Text = $"Total Words: {totalWords} | Wrong Words: {wrongWords} | Gross WPM: {gross:0.00} | Net WPM: {net:0.00} | Accuracy: {acc:0.00}%";
            // Unlocks the pickers and disables typing, so later keystrokes cannot change the
            // counters until the next Start.
            cmbRow.Enabled = cmbTime.Enabled = true;
            txtInput.Enabled = false;

            // A history entry is written only when the form is an MDI child of MainMdi and that
            // parent's ToolStripTextValue1 is non-empty. That text is prefixed to "KB2.txt" to
            // form the name passed to Common.CreateHistory, and the line carries the row name, the
            // result text and the local time.
            MainMdi master = this.MdiParent as MainMdi;
            if (master != null)
            {
                if (master.ToolStripTextValue1.Length > 0)
                {
                    var historyFile = master.ToolStripTextValue1 + "KB2.txt";
                    Common.CreateHistory(historyFile, cmbRow.Text + " | " + lblResult.Text + " Date & Time: " + DateTime.Now.ToString());
                }
            }

        }

        void HighlightKey(char ch, bool ok)
        {
            ch = char.ToLower(ch);
            if (!keyButtons.ContainsKey(ch)) return;

            var b = keyButtons[ch];
            if (ch != ' ') // keep space button color same
                b.BackColor = ok ? Color.LightGreen : Color.Red;

            var t = new System.Windows.Forms.Timer();
            t.Interval = 200;
            t.Tick += (s, e) =>
            {
                b.BackColor = SystemColors.Control; // revert
                t.Stop();
                t.Dispose();
            };
            t.Start();
        }


        /// <summary>
        /// Shows at most one dot for the typed character: both hands are cleared first and the
        /// character groups do not overlap, so a single match lights a single dot. Digits, space
        /// and unlisted characters leave all dots hidden, and the shown dot stays until the next
        /// keystroke because nothing times it out.
        /// </summary>
        void HighlightFinger(char ch)
        {
            // Left-hand
            dotL1.Visible = dotL2.Visible = dotL3.Visible = dotL4.Visible = dotL5.Visible = false;
            if (ch == 'a' || ch == 'q' || ch == 'z' ) dotL1.Visible = true;
            else if (ch == 's' || ch == 'w' || ch == 'x') dotL2.Visible = true;
            else if (ch == 'd' || ch == 'e' || ch == 'c') dotL3.Visible = true;
            else if (ch == 'f' || ch == 'r' || ch == 'v') dotL4.Visible = true;
            else if (ch == 'g' || ch == 't' || ch == 'b') dotL5.Visible = true;

            // Right-hand
            dotR1.Visible = dotR2.Visible = dotR3.Visible = dotR4.Visible = dotR5.Visible = false;
            // The right-hand groups include ';', '.' and ',', which have no key button in this
            // layout but still light a dot if typed.
            if (ch == ';' || ch == 'p' || ch == '.') dotR1.Visible = true;
            else if (ch == 'l' || ch == 'o' || ch == ',') dotR2.Visible = true;
            else if (ch == 'k' || ch == 'i') dotR3.Visible = true;
            else if (ch == 'j' || ch == 'u' || ch == 'm') dotR4.Visible = true;
            else if (ch == 'h' || ch == 'y' || ch == 'n') dotR5.Visible = true;
        }

        #endregion

        #region COMMONEVENTS


        /// <summary>
        /// Esc anywhere in the form asks for confirmation through MsgBox.ShowBox. A result of "1"
        /// closes and disposes the form; "2" or any other result leaves it open. Exceptions from
        /// the prompt or the close are caught and dropped, so the key event never raises.
        /// </summary>
        private void Keyboard2_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    string Result = MsgBox.ShowBox("Are You Sure Want to Exit?");
                    if (Result == "1")
                    {
                        this.Close();
                        this.Dispose();
                    }
                    else if (Result == "2")
                    {

                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Passes the form and this paint event's arguments to Com.DesignBorder on every repaint.
        /// </summary>
        private void Keyboard2_Paint(object sender, PaintEventArgs e)
        {
            Com.DesignBorder(this, e);
        }
        #endregion

        /// <summary>
        /// Runs after InitializeComponent, so its Name and ClientSize replace the earlier values.
        /// It also subscribes Keyboard2_Load, whose only effect is setting Maximized, so a repeated
        /// call changes nothing further.
        /// </summary>
        private void InitializeComponent1()
        {
            this.SuspendLayout();
            // MainForm
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "MainForm";
            this.Load += new System.EventHandler(this.Keyboard2_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Maximizing also widens the client area, which is what brings panel1 at x 1215 into view
        /// on a wide enough screen.
        /// </summary>
        void Keyboard2_Load(object sender, EventArgs e)
        {
            // maximize the MDI child form
            this.WindowState = FormWindowState.Maximized;
        }

      
    }
}
