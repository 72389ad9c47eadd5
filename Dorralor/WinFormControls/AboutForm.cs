/*
 * An about dialog that, in About_Load, builds its text from encoded fragments passed through
 * StringDecoder.Decode, with one fragment per line and blank lines between groups. It shows the
 * result in label4 and sets the window title from another decoded string. The close button simply
 * closes the form, and Dispose releases the components container before the base form's own
 * cleanup.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
namespace Dorralor.WinFormControls
{
    internal partial class AboutForm : Form
    {
        private System.Windows.Forms.Label lblVersion;
        private Panel pnlFormFiller;
        private PictureBox pictureBox1;
        private Button cmdCancel;
        private Label label4;
        private Label lblABC123;
        /// <summary>
        /// Starts as null; Dispose checks it before use, so a form whose container was never filled
        /// still disposes without error.
        /// </summary>
        private Container components = null;

        public AboutForm()
        {
            InitializeComponent();
        }


        // Method disposing the resources it uses
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose, where disposing is true; on the
            // finalizer path they are skipped, but the base call always runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the whole description in a StringBuilder first, so the label is written only
        /// once, after every fragment is in place.
        /// </summary>
        private void About_Load(object sender, EventArgs e)
        {
            StringBuilder Description = new StringBuilder();
            Description.Append(StringDecoder.Decode("Ɂ४ၨᝮṤ╘ⱓ㍑㩚䄃䢉份嘌崇搄欄燮礍耱蜳踣锱鰵ꌦꨟ넦렣뼖옙촕폄\uDAF5\uE203\uE8FE\uF000\uF703\uFE01ӻ\u0BFBደ᧯⃨⟳⺝㗆㳫䏘䪟冚墋徽暰"));
            // Each decoded fragment is followed by a line break, so the label shows one entry per
            // line.
            Description.Append(Environment.NewLine.ToString());

            Description.Append(StringDecoder.Decode("ɡ४ၦᝩṓ╒Ⱡ㌉㨠䄃䡐住噉崻摉欴牂社耈蜧踫锭鰝ꌫꨯ넠렙뼠옝촐퐓\uDB0F\uE1CC\uE8FE\uF007\uF6C3\uFE07Ӻ"));
            Description.Append(Environment.NewLine.ToString());

            Description.Append(StringDecoder.Decode("ȿ१ၤ᜕Ṥ╘ⱓ㍑㩚䅖䠀住嘿嵊搹歃牄礰耬蛳"));
            Description.Append(Environment.NewLine.ToString());

            Description.Append(StringDecoder.Decode("ɔ।ၫ\u175EṦ┏ⱡ㍜㨆䅉䡏住嗺嵄摃歃爳磫耱蜳踨键鯜ꌨꨤ냓렟뼢옜쳇퐒\uDB06\uE215\uE8BB\uEFF9\uF703ﷶү௱ጁ᧩⃬⟴⻦㗨㳞䎔䪴冽墸很曆淐瓃筼芇覤邘鞤鹭ꖺ겹뎳몥솳좞쾬홢\uDD9E\uE498\uEB9A\uF28E牢\u0084ޔ\u0E3Dᕔ"));
            Description.Append(Environment.NewLine.ToString());

            Description.Append(StringDecoder.Decode("ɦ९ၬᝥḬ┞Ⱋ㍠㩝䅚䠎伿噃嵅搵歃片礸耱蜸踵锨鰫ꌧꧤ넖렟뻛옟촒폓"));
            Description.Append(Environment.NewLine.ToString());
            // A second line break leaves an empty line between groups of entries; the same pattern
            // repeats further down.
            Description.Append(Environment.NewLine.ToString());

            Description.Append(StringDecoder.Decode("ɒॣၡᝨḒ╟ⱞ㍘㩍䅕䡁佊嘆峷搷歀爼礿耺蜴踮锲鯫ꌜꨥ넠렠뼜옘촌퐒\uDB15\uE211\uE8BB\uEFF9\uF703ﷶү௭ድ᧲₣⟴⻥㗟㲗䏕䫔凑壚忕曕淃瓍篕苂规邺靰麵ꖯ겳뎴멡솤좤쾤횚\uDDA5\uE44F\uEB8D\uF297力Cޏຑᖂᱼ⎆⨱ㅻ㡬㽼䙪䵴周孝扥楩瀓睑繟蕏谇鍔驓ꅍꡑ꽁똹봷쐳쫬퇫\uD907\uE016\uE6E0\uEE06\uF50Dﯙˠ\u09D1ᄏ᠙Ἄ◅ⴛ㐎㬑䆹䣷俺圂已擯殧狸称肞蟜軛闘鳗ꏟꫠ놉룇뿏워쵽퓎\uDBBF\uE2B9\uE971\uF0C0\uF7B4ﺻְವ፟᪫↟⡖⾨㚣㶖䒘䮎剄妕悆枀溅畃"));
            Description.Append(Environment.NewLine.ToString());
            Description.Append(Environment.NewLine.ToString());

            Description.Append(StringDecoder.Decode("ɒॣၡᝨḒ╝ⱍ㍐㨆䅐䡅佐噍崸搻欶燮礬耸蜵踧锠鰮ꌬ꧖넢렞뼙옣쳇퐍\uDB0F\uE1BE\uE90F\uF000\uF6FAﶲӔంዪ᧲\u20F8⟡⻱㗣㳦䏢䪑凤壐忚曘淋瓎篊芇"));
            Description.Append(Environment.NewLine.ToString());

            Description.Append(StringDecoder.Decode("ɒॣၝ᜕Ḹ╘ⱚ㍊㩒䄃䡒佂噁嵀摇歅爳礽耭蜩跢锱鰡ꌭꨗ넜렜뻍옠촌퐖\uDB14\uE207\uE90A\uF006\uF6B5\uFE09Ӹ௸ድᦦ\u20F1⟯⻱㖚㳟䏕䫧凓墋応曍淇瓒篁艹覷郁鞾麼ꗃ결뎲모셞좩쾙횜\uDD52\uE49C\uEB91\uF29C蓮\u0084އຂᖍ᱆⎄⪀ㅾ㢀㽸䙸䴰"));
            Description.Append(Environment.NewLine.ToString());
            Description.Append(Environment.NewLine.ToString());

            Description.Append(StringDecoder.Decode("Ɍ४ၬ\u175AḒ┩Ⰼ㌲㩌䄃䡙佌噏峷搷歀爼礿耱蜳踷锤鯜ꌭꨥ냓력뼠옏쳇퐘\uDB09\uE203\uE8BB\uEFFB\uF704﷿ӿ\u0BFBዷ᧫\u20F1⟴⺝㗠㳦䏦䪑凛壚忚曊涂瓓範芺规遳鞇鹭ꖮ겨뎽몴셪졛쾱횤\uDDA7\uE44F\uEB9F\uF291秊\u0098ތກᔺᱹ⎉⪊ㄮ㡬㼨䙫䵷呫孨戙楨灘睗繖蕝豛鍉驓ꅃ\uA83F껸똺봶쐸쭀툲\uD935\uE031\uE6E0\uEE2C\uF520ﯗ̨ਙᄗ\u181EỈ☈ⴑ㐌㬌䈈䤄俸图币撪毭狶称胫螛軭门鲠"));
            Description.Append(Environment.NewLine.ToString());

            Description.Append(StringDecoder.Decode("ȿ३ၱ᜕ṧ╝ⱍ㍞㩚䅋䡏住噃嵊搹欵燮祀耻蜪跢键鰢ꋙꨪ넛렙뼠엊총퐉\uDB13\uE211\uE904\uF007\uF703ﶲӸ௺ኩ᧧₣⟰⻯㗩㳛䏩䫔凢壔志曓涂瓄篊苏覿郅鞿麻ꖷ견뎲몵셞졣쾚횚\uDD52\uE498\uEBA0\uF249黎\u0092ލຊᕿᲉ⍷⩺ㅯ㡷㼨䙴䵴吟孫扭楞灘睢繤蕓豚鍉騊ꄊꟻ꽅똶뵋쏯쬾툮\uD939\uE038\uE72C\uEE31\uF4DAﰠ̢\u09D1ᄡ᠐\u1F1E☊ⴔ㐄㪼䇼䣿倉囹巹撪毨狲秥肞蟞軪闞鳟ꏘ\uAADA뇊룒뾃원췂퓈\uDBB8\uE2C0\uE9BA\uF0C2\uF7B4ﺭָ౮፟\u1A9D↧⢚⽓㚧㶖䒖䮓剄妃悃朻溈疇粁莂話酬须齷ꙥ굡됚뭫쉣중큢흓\uDE4D\uE505\uEC4F\uF340穀łࡃ\u0F48ᘽ᳭\u242F⬿㈸㤦䀬䜯䷘唥尡挢樟焒砈缏蘅貽鐏鬅ꇸꣶ뀀뚫뷼쓭쯧튟\uD9E8\uE0DA\uE7ED\uEEA1"));
            Description.Append(Environment.NewLine.ToString());

            // The label receives the finished text in one assignment, after all fragments and
            // breaks have been appended.
            label4.Text = Description.ToString();

            // The window title is decoded separately and is not added to the label text.
            Text = StringDecoder.Decode("ɀ।ၦ\u1756Ṥ╨ⰱ㍡㩚䅈䡎佁嘿崻搨欶牆礿聱蛥跰锍鰁ꌍ꧖냠럐뻲옠초퐐\uDACF\uE1BE\uE900\uEFFC\uF6FE\uFE06Ӹ\u0BFBዷᦦ₫➷⺝㗞㳘䏭䫤冎壟忚曎淃瓋箅艺襶邀靰麐ꖹ겷뎽몳솧좢쾠횩\uDDDB\uE44F\uEB5E\uF259稜V݀\u0E5Fᖃᲅ⍵⪃ㆇ㡸㽱䙸䵵周孫执椖灇睕繐蕒豕鍓驍ꅍꡂ꽁똺뵅쏯쬘툽\uD92A\uDFF1\uE6EC\uEDDD\uF50Fﰂ");
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Closing the form is the button's only effect; nothing is saved or passed back.
            Close();
        }

        private void pnlFormFiller_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
