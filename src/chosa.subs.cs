/*
 * Event subs and helpers of a sky image viewer's main module. At start, saved site and scope
 * settings and the recent-position list are loaded. The view command fetches an image file when it
 * is absent, reads the file's .idx companion, and draws the image on the image form. Zoom and flip
 * subs redraw from the original bitmap kept in __main_imgorig. State is shared through string
 * fields parsed with cul, where "" counts as 0, and every sub catches its exceptions and hands
 * them to ShowError with its own name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic {
    public partial class b4p {
		/// <summary>
		/// Reads chosa.ini as nine positional lines into the site, time zone, DST and scope
		/// controls. A file with fewer lines throws at the missing index, leaving the earlier
		/// fields set and skipping the rest of this sub. Either way the site text boxes are then
		/// copied into the var__main_geo_* strings, so the time and angle subs see the form's
		/// values.
		/// </summary>
		private string __main_loadini (){
			String[] a;
			try {
				if (System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"chosa.ini"))){
					a=System.IO.File.ReadAllLines(System.IO.Path.Combine(b4pdir,"chosa.ini"));
					__main_txtlong.Text=a[0];
					__main_txtlat.Text=a[1];
					__main_txtzt.Text=a[2];
					// A blank fourth line counts as 0.
					__main_numdst.Value=(decimal)(a[3]==""?0:double.Parse(a[3],cul));
					var__main_lastcity=a[4];
					__main_txtalt.Text=a[5];
					__main_txtfocalln.Text=a[6];
					__main_txtfocalep.Text=a[7];
					__main_txtafov.Text=a[8];
				}
				var__main_geo_lon=__main_txtlong.Text;
				var__main_geo_lat=__main_txtlat.Text;
				var__main_zt=__main_txtzt.Text;
				var__main_geo_alt=__main_txtalt.Text;
				// Called for its computation of var__main_scope_fov from the text boxes just
				// loaded; it also hides __main_panscope.
				__main_imgbuttscopeok_click();
				if (System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"lastview.ini"))){
					foreach (String b in System.IO.File.ReadAllLines(System.IO.Path.Combine(b4pdir,"lastview.ini"))){
						// Blank lines of lastview.ini are skipped, so they never become entries of
						// the recent list.
						if (b!=""){
							__main_cmblast.Items.Add(b);
						}
					}
				}
				return "";
			}catch (Exception e){
				ShowError(e,"__main_loadini");
				return "";
			}
		}
		private string __main_frmmain_close (){
			try {
				__main_exitprogram();
				return "";
			}catch (Exception e){
				ShowError(e,"__main_frmmain_close");
				return "";
			}
		}
		/// <summary>
		/// Hashes the upper-cased user name, reducing modulo 999983 at each step so b stays small,
		/// then appends the name's length. The result is kept in var__main_honyaku and compared
		/// with the Owner value under var__main_regkey in the current user's registry. A match
		/// disables the register menu; any other value starts __main_timerreg, whose tick shows the
		/// reminder.
		/// </summary>
		private string __main_registration (){
			String a= "";
			long b= 1987;
			try {
				a=Environment.UserName.ToUpper(cul);
				for (int i=0;i<a.Length;i++){
					b=(b*31+a[i]*(i+7))%999983;
				}
				var__main_honyaku="CH"+b.ToString(cul)+a.Length.ToString(cul);
				__main_reg.RootKey(Registry.Registry.rtCurrentUser);
				if (__main_reg.GetStringValue(var__main_regkey,"Owner")==var__main_honyaku){
					__main_mnuregister.Enabled=bool.Parse("false".ToLower(cul));
				}else {
					__main_timerreg.Enabled=bool.Parse("true".ToLower(cul));
				}
				return "";
			}catch (Exception e){
				ShowError(e,"__main_registration");
				return "";
			}
		}
		private string __main_timerreg_tick (){
			try {
				// The timer is stopped while the modal box is open, since a forms timer keeps
				// ticking on the dialog's message loop and would stack more boxes. It restarts
				// once OK is pressed.
				__main_timerreg.Enabled=bool.Parse("false".ToLower(cul));
				(((int)(System.Windows.Forms.MessageBox.Show("This copy of Chosa is not registered.\r\nPlease register it with Program > Registration."," Chosa",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Asterisk,System.Windows.Forms.MessageBoxDefaultButton.Button1)))).ToString(cul);
				__main_timerreg.Enabled=bool.Parse("true".ToLower(cul));
				return "";
			}catch (Exception e){
				ShowError(e,"__main_timerreg_tick");
				return "";
			}
		}
		/// <summary>
		/// Calls __main_buildurl, then downloads var__main_dssfile from var__main_dssurl only if
		/// the file is not yet beside the program. It stops when var__main_geterr reads "true". The
		/// file's data is loaded and drawn, the position is added to the recent list, and the image
		/// form is shown.
		/// </summary>
		private string __main_imgbuttview_click (){
			String a= "";
			try {
				__main_buildurl();
				if ((System.IO.File.Exists(System.IO.Path.Combine(b4pdir,var__main_dssfile))).ToString(cul).ToLower(cul)=="false"){
					__main_downloadfile(var__main_dssfile,var__main_dssurl);
					if (var__main_geterr.ToLower(cul)=="true"){
						return "";
					}
				}
				__main_getimagedata(var__main_dssfile);
				// The image data lines are joined by two spaces after a " *** " lead, with four
				// spaces at the end.
				var__main_banner=" *** "+(var__main_img_data.Replace("\r\n","  "))+' '.ToString(cul)+' '.ToString(cul)+' '.ToString(cul)+' '.ToString(cul);
				// A new image always starts at the smallest zoom.
				var__main_zoom=var__main_minzoom;
				// An empty name gives no bitmap, so the loupe image is cleared.
				__main_imgmag.MyBitmap=(this.Other.GetBitmapFromString(""));
				a=var__main_filedata[1];
				__main_imgbutthead.Text=(a==null?"":a).ToUpper(cul)+" ("+var__main_zoom+"%)";
				// A "false" result ends the sub before the recent list and the image form are
				// touched.
				if (__main_drawdssimage()=="false"){
					return "";
				}
				// Each position text enters the recent list only once.
				if (!__main_cmblast.Items.Contains(__main_txtposition.Text)){
					__main_cmblast.Items.Add(__main_txtposition.Text);
				}
				__main_frmimage.show();
				// The banner timer runs only while the banner label is visible.
				__main_timerbanner.Enabled=bool.Parse(__main_labban.Visible.ToString(cul).ToLower(cul));
				return "";
			}catch (Exception e){
				ShowError(e,"__main_imgbuttview_click");
				return "";
			}
		}
		private string __main_mnudss_click (){
			try {
				__main_imgbuttview_click();
				return "";
			}catch (Exception e){
				ShowError(e,"__main_mnudss_click");
				return "";
			}
		}
		private string __main_mnuoffline_click (){
			try {
				__main_imgbuttoffline_click();
				return "";
			}catch (Exception e){
				ShowError(e,"__main_mnuoffline_click");
				return "";
			}
		}
		private string __main_mnuobjects_click (){
			try {
				__main_imgbuttobject_click();
				return "";
			}catch (Exception e){
				ShowError(e,"__main_mnuobjects_click");
				return "";
			}
		}
		private string __main_ni_click (){
			try {
				__main_frmmain.show();
				return "";
			}catch (Exception e){
				ShowError(e,"__main_ni_click");
				return "";
			}
		}
		private string __main_imgbuttrd_click (){
			try {
				// The RA/Dec spinners are filled from the current position strings before the
				// panel appears.
				__main_decra2numval(var__main_num_ra);
				__main_decde2numval(var__main_num_de);
				__main_panradec.Visible=bool.Parse("true".ToLower(cul));
				return "";
			}catch (Exception e){
				ShowError(e,"__main_imgbuttrd_click");
				return "";
			}
		}
		private string __main_imgbuttrdok_click (){
			String a= "";
			String b= "";
			try {
				// Hours, minutes and seconds become degrees at 15 per hour: 5h 30m 0s gives 5.5 ×
				// 15 = 82.5.
				a=(((double)__main_numradeg.Value+(double)__main_numramin.Value/60+(double)__main_numrasec.Value/3600)*15).ToString(cul);
				b=(Math.Abs((double)__main_numdecdeg.Value)+Math.Abs((double)__main_numdecmin.Value)/60+Math.Abs((double)__main_numdecsec.Value)/3600).ToString(cul);
				// The spinners' absolute values give the size, and the sign comes from the first
				// nonzero part. For 0° −30′ 0″ the degree test fails but the minute test holds, so
				// 0.5 becomes −0.5.
				if (__main_numdecdeg.Value<0 || __main_numdecdeg.Value==0 && (__main_numdecmin.Value<0 || __main_numdecmin.Value==0 && __main_numdecsec.Value<0)){
					b=(-(b==""?0:double.Parse(b,cul))).ToString(cul);
				}
				// Both values are rounded to four decimals and written as "RA,Dec", for example
				// "82.5,-0.5".
				__main_txtposition.Text=(Math.Round((a==""?0:double.Parse(a,cul)),4)).ToString(cul)+","+(Math.Round((b==""?0:double.Parse(b,cul)),4)).ToString(cul);
				__main_panradec.Visible=bool.Parse("false".ToLower(cul));
				return "";
			}catch (Exception e){
				ShowError(e,"__main_imgbuttrdok_click");
				return "";
			}
		}
		private string __main_imgbutteqtcancel_click (){
			try {
				__main_panradec.Visible=bool.Parse("false".ToLower(cul));
				return "";
			}catch (Exception e){
				ShowError(e,"__main_imgbutteqtcancel_click");
				return "";
			}
		}
		private string __main_imgbuttscopeok_click (){
			try {
				// Eyepiece apparent field × eyepiece focal length ÷ telescope focal length, for
				// example 50 × 25 / 1000 = 1.25. An empty box counts as 0.
				var__main_scope_fov=((__main_txtafov.Text==""?0:double.Parse(__main_txtafov.Text,cul))*(__main_txtfocalep.Text==""?0:double.Parse(__main_txtfocalep.Text,cul))/(__main_txtfocalln.Text==""?0:double.Parse(__main_txtfocalln.Text,cul))).ToString(cul);
				__main_panscope.Visible=bool.Parse("false".ToLower(cul));
				return "";
			}catch (Exception e){
				ShowError(e,"__main_imgbuttscopeok_click");
				return "";
			}
		}
		private string __main_imgbuttdefault_click (){
			try {
				__main_numfov.Value=1;
				__main_raddeg.Checked=bool.Parse("true".ToLower(cul));
				__main_numrotation.Value=0;
				__main_cmbscaling.SelectedIndex=0;
				__main_chkinvert.Checked=bool.Parse("false".ToLower(cul));
				__main_chkgrid.Checked=bool.Parse("false".ToLower(cul));
				// Setting SelectedIndex to the index it already holds raises no
				// SelectedIndexChanged, so in that case the change sub is called directly with
				// index "0" and the first item's text. Otherwise the handler wired in
				// CEnhancedCombo.AddEvents runs it.
				if (__main_cmblut.SelectedIndex==0){
					__main_cmblut_selectionchanged("0",(__main_cmblut.Items[0]).ToString());
				}else {
					__main_cmblut.SelectedIndex=0;
				}
				return "";
			}catch (Exception e){
				ShowError(e,"__main_imgbuttdefault_click");
				return "";
			}
		}
		private string __main_chkinvert_click (){
			try {
				// Each click flips __main_imgcol again, so the picture follows every toggle rather
				// than the box's checked state.
				__main_imgcol.MyBitmap=(this.Other.GetBitmapFromString(__main_drp.FlipVertical(__main_imgcol.MyBitmap)));
				return "";
			}catch (Exception e){
				ShowError(e,"__main_chkinvert_click");
				return "";
			}
		}
		private string __main_buttgetzt_click (){
			try {
				__main_txtzt.Text=__main_gettimezone();
				return "";
			}catch (Exception e){
				ShowError(e,"__main_buttgetzt_click");
				return "";
			}
		}
		private string __main_buttobjenter_click (){
			try {
				// Takes the third column of the grid's current row; GetCell indexes
				// dataTable.DefaultView, so the row number is in view order. Closing
				// __main_frmobjects hides it, as it is not the main form.
				__main_txtposition.Text=(string)__main_tblobj.GetCell(__main_tblobj.TableStyles[0].GridColumnStyles[2].MappingName,__main_tblobj.CurrentCell.RowNumber,true);
				__main_txtobjinfo.Visible=bool.Parse("false".ToLower(cul));
				__main_frmobjects.close();
				__main_frmmain.show();
				return "";
			}catch (Exception e){
				ShowError(e,"__main_buttobjenter_click");
				return "";
			}
		}
		private string __main_mnuabout_click (){
			try {
				__main_lababout.Text="Chosa\r\n\r\nSky image viewer.\r\n\r\nFetches Digitized Sky Survey images of an object or a position from NASA's SkyView service, keeps them in an archive and shows them with zoom, loupe, flips and palettes, together with the object's position in the sky at your site.";
				__main_frmabout.show();
				return "";
			}catch (Exception e){
				ShowError(e,"__main_mnuabout_click");
				return "";
			}
		}
		private string __main_mnuhelp_click (){
			try {
				(((int)(System.Windows.Forms.MessageBox.Show("Type an object name (M31, NGC 7000, Vega) or RA,Dec in degrees, or use RADEC, the database or the recent list. Choose field, rotation, palette and scaling, then press Download. SCOPE sets your telescope's eyepiece field, RESET the defaults. Downloaded images stay in the archive."," Chosa Help",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Asterisk,System.Windows.Forms.MessageBoxDefaultButton.Button1)))).ToString(cul);
				return "";
			}catch (Exception e){
				ShowError(e,"__main_mnuhelp_click");
				return "";
			}
		}
		private string __main_getimagedata (string var__main_file){
			String[] a;
			try {
				// The index file has the image's name with ".jpg" replaced by ".idx"; only its
				// first line is used.
				a=System.IO.File.ReadAllLines(System.IO.Path.Combine(b4pdir,var__main_file.Replace(".jpg",".idx")));
				// Comma fields: 0 size in KB, 1 object, 2 RA and 3 Dec in degrees, 4 field, 5
				// scaling, 6 palette, 7 rotation, 8 inverse.
				var__main_filedata=a[0].Split(',');
				var__main_num_ra=var__main_filedata[2];
				var__main_num_de=var__main_filedata[3];
				var__main_size=var__main_filedata[4];
				var__main_img_data="Object: "+var__main_filedata[1]+"\r\n"+"RA: "+__main_degreera(var__main_filedata[2])+"\r\n"+"Dec: "+__main_degreede(var__main_filedata[3])+"\r\n"+"Field: "+var__main_filedata[4]+'°'.ToString(cul)+"\r\n"+"Scaling: "+var__main_filedata[5]+"\r\n"+"Palette: "+var__main_filedata[6]+"\r\n"+"Rotation: "+var__main_filedata[7]+'°'.ToString(cul)+"\r\n"+"Inverse: "+var__main_filedata[8]+"\r\n"+"Size: "+var__main_filedata[0]+" KB\r\n";
				var__main_palette="pal\\"+var__main_filedata[6]+".gif";
				__main_imgpalorig.MyBitmap=(this.Other.GetBitmapFromString(var__main_palette));
				// A copy is made so that flipping __main_imgpal leaves __main_imgpalorig as
				// loaded.
				__main_imgpal.MyBitmap=(this.Other.GetBitmapFromString(new System.Drawing.Bitmap(__main_imgpalorig.MyBitmap)));
				// An inverse flag of "true", in any case, shows the palette flipped.
				if (var__main_filedata[8].ToLower(cul)=="true"){
					__main_imgpal.MyBitmap=(this.Other.GetBitmapFromString(__main_drp.FlipVertical(__main_imgpal.MyBitmap)));
				}
				// __main_imgpalinfo gets its own copy of the palette as displayed.
				__main_imgpalinfo.MyBitmap=(this.Other.GetBitmapFromString(new System.Drawing.Bitmap(__main_imgpal.MyBitmap)));
				return "";
			}catch (Exception e){
				ShowError(e,"__main_getimagedata");
				return "";
			}
		}
		/// <summary>
		/// A step of "0" resets to var__main_minzoom; any other step is added. The result is then
		/// clamped to between minzoom and 8 × minzoom. With minzoom 50, a step of −50 from 50 stays
		/// at 50, and the largest zoom is 400.
		/// </summary>
		private string __main_zoompicture (string var__main_step){
			String a= "";
			String w= "";
			String h= "";
			try {
				if (var__main_step=="0"){
					var__main_zoom=var__main_minzoom;
				}else {
					var__main_zoom=((var__main_zoom==""?0:double.Parse(var__main_zoom,cul))+(var__main_step==""?0:double.Parse(var__main_step,cul))).ToString(cul);
				}
				if ((var__main_zoom==""?0:double.Parse(var__main_zoom,cul))<(var__main_minzoom==""?0:double.Parse(var__main_minzoom,cul))){
					var__main_zoom=var__main_minzoom;
				}
				if ((var__main_zoom==""?0:double.Parse(var__main_zoom,cul))>8*(var__main_minzoom==""?0:double.Parse(var__main_minzoom,cul))){
					var__main_zoom=(8*(var__main_minzoom==""?0:double.Parse(var__main_minzoom,cul))).ToString(cul);
				}
				// The crop shrinks as zoom grows. A display 200 wide at zoom 200 crops (200 × 100
				// / 200) = 100 pixels of the original.
				w=(((var__main_x2==""?0:double.Parse(var__main_x2,cul))-(var__main_x1==""?0:double.Parse(var__main_x1,cul)))*100/(var__main_zoom==""?0:double.Parse(var__main_zoom,cul))).ToString(cul);
				h=(((var__main_y2==""?0:double.Parse(var__main_y2,cul))-(var__main_y1==""?0:double.Parse(var__main_y1,cul)))*100/(var__main_zoom==""?0:double.Parse(var__main_zoom,cul))).ToString(cul);
				// The crop is centred on the original and stretched into the rectangle from
				// (x1,y1) to (x2,y2) on the form's back buffer.
				__main_frmimage.drawImage(__main_frmimage.graphics,this.Other.GetBitmapFromString(__main_dr.CopyImage(__main_imgorig.MyBitmap,(int)((__main_imgorig.MyBitmap.Width-(w==""?0:double.Parse(w,cul)))/2),(int)((__main_imgorig.MyBitmap.Height-(h==""?0:double.Parse(h,cul)))/2),(int)(w==""?0:double.Parse(w,cul)),(int)(h==""?0:double.Parse(h,cul)))),(int)(var__main_x1==""?0:double.Parse(var__main_x1,cul)),(int)(var__main_y1==""?0:double.Parse(var__main_y1,cul)),(int)(var__main_x2==""?0:double.Parse(var__main_x2,cul)),(int)(var__main_y2==""?0:double.Parse(var__main_y2,cul)));
				a=var__main_filedata[1];
				__main_imgbutthead.Text=(a==null?"":a).ToUpper(cul)+" ("+var__main_zoom+"%)";
				return "";
			}catch (Exception e){
				ShowError(e,"__main_zoompicture");
				return "";
			}
		}
		private string __main_imgbuttzoomdn_click (){
			try {
				__main_zoompicture("-50");
				return "";
			}catch (Exception e){
				ShowError(e,"__main_imgbuttzoomdn_click");
				return "";
			}
		}
		private string __main_imgbuttfliph_click (){
			try {
				// Flipping __main_imgorig itself means later zooms and redraws use the flipped
				// picture.
				__main_imgorig.MyBitmap=(this.Other.GetBitmapFromString(__main_dr.FlipHorizontal(__main_imgorig.MyBitmap)));
				__main_redrawimage();
				return "";
			}catch (Exception e){
				ShowError(e,"__main_imgbuttfliph_click");
				return "";
			}
		}
		private string __main_imgbuttflipv_click (){
			try {
				__main_imgorig.MyBitmap=(this.Other.GetBitmapFromString(__main_dr.FlipVertical(__main_imgorig.MyBitmap)));
				__main_redrawimage();
				return "";
			}catch (Exception e){
				ShowError(e,"__main_imgbuttflipv_click");
				return "";
			}
		}
		private string __main_redrawimage (){
			String a= "";
			try {
				// Draws a copy of the whole original into the display rectangle, so zoom returns
				// to minzoom.
				__main_frmimage.drawImage(__main_frmimage.graphics,this.Other.GetBitmapFromString(new System.Drawing.Bitmap(__main_imgorig.MyBitmap)),(int)(var__main_x1==""?0:double.Parse(var__main_x1,cul)),(int)(var__main_y1==""?0:double.Parse(var__main_y1,cul)),(int)(var__main_x2==""?0:double.Parse(var__main_x2,cul)),(int)(var__main_y2==""?0:double.Parse(var__main_y2,cul)));
				var__main_zoom=var__main_minzoom;
				a=var__main_filedata[1];
				__main_imgbutthead.Text=(a==null?"":a).ToUpper(cul)+" ("+var__main_zoom+"%)";
				return "";
			}catch (Exception e){
				ShowError(e,"__main_redrawimage");
				return "";
			}
		}
		private string __main_frmimage_close (){
			try {
				// With the info panel open, a close only hides the panel and sets cancelClose,
				// which keeps the form. A later close stops the banner timer.
				if (__main_paninfo.Visible.ToString(cul).ToLower(cul)=="true"){
					__main_paninfo.Visible=bool.Parse("false".ToLower(cul));
					__main_frmimage.cancelClose=true;
					return "";
				}
				__main_timerbanner.Enabled=bool.Parse("false".ToLower(cul));
				return "";
			}catch (Exception e){
				ShowError(e,"__main_frmimage_close");
				return "";
			}
		}
		private string __main_juliandate (string var__main_ticks){
			DateTime a;
			String h= "";
			try {
				var__main_sv=(__main_numdst.Value).ToString(cul);
				// The ticks are read as local time and shifted back by the zone plus the DST value
				// to give universal time.
				a=new DateTime(long.Parse(var__main_ticks,cul)).AddHours(-((var__main_zt==""?0:double.Parse(var__main_zt,cul))+(var__main_sv==""?0:double.Parse(var__main_sv,cul))));
				h=(a.TimeOfDay.TotalHours).ToString(cul);
				// The date's OLE Automation day number plus 2415018.5 is its Julian day at 0h.
				// Subtracting 2451545 and dividing by 36525 gives Julian centuries from J2000.0.
				var__main_t=((a.Date.ToOADate()+2415018.5-2451545)/36525).ToString(cul);
				// Sidereal time in hours from T and the UT hour, times 15 plus the longitude, is
				// divided by var__main_rad and wrapped by __main_pai.
				var__main_sl=__main_pai((((6.697374558+2400.051336*(var__main_t==""?0:double.Parse(var__main_t,cul))+0.000025862*(var__main_t==""?0:double.Parse(var__main_t,cul))*(var__main_t==""?0:double.Parse(var__main_t,cul))+1.0027379093*(h==""?0:double.Parse(h,cul)))*15+(var__main_geo_lon==""?0:double.Parse(var__main_geo_lon,cul)))/(var__main_rad==""?0:double.Parse(var__main_rad,cul))).ToString(cul));
				var__main_gb=((var__main_geo_lat==""?0:double.Parse(var__main_geo_lat,cul))/(var__main_rad==""?0:double.Parse(var__main_rad,cul))).ToString(cul);
				var__main_gl=((var__main_geo_lon==""?0:double.Parse(var__main_geo_lon,cul))/(var__main_rad==""?0:double.Parse(var__main_rad,cul))).ToString(cul);
				// Mean obliquity of the ecliptic, 23.439291° less 0.0130042° per century, divided
				// by var__main_rad.
				var__main_ep=((23.439291-0.0130042*(var__main_t==""?0:double.Parse(var__main_t,cul)))/(var__main_rad==""?0:double.Parse(var__main_rad,cul))).ToString(cul);
				return "";
			}catch (Exception e){
				ShowError(e,"__main_juliandate");
				return "";
			}
		}
		private string __main_pai (string var__main_x){
			try {
				// x − floor(x / p) × p, with p = var__main_pi2, lies in [0, p) even for negative
				// x. For x = −1 and p = 6.28, floor is −1, giving 5.28.
				return (((var__main_x==""?0:double.Parse(var__main_x,cul))-Math.Floor(((var__main_x==""?0:double.Parse(var__main_x,cul))/(var__main_pi2==""?0:double.Parse(var__main_pi2,cul))))*(var__main_pi2==""?0:double.Parse(var__main_pi2,cul)))).ToString(cul);
			}catch (Exception e){
				ShowError(e,"__main_pai");
				return "";
			}
		}
		private string __main_hours2hhmm (string var__main_h){
			String m= "";
			try {
				// Hours are rounded to whole minutes and wrapped into one day. 25.5 gives 1530,
				// then 90, then "01:30"; −0.5 gives −30, then 1410, then "23:30".
				m=(Math.Round((var__main_h==""?0:double.Parse(var__main_h,cul))*60)).ToString(cul);
				m=((m==""?0:double.Parse(m,cul))-Math.Floor(((m==""?0:double.Parse(m,cul))/1440))*1440).ToString(cul);
				return (Math.Floor(((m==""?0:double.Parse(m,cul))/60))).ToString("00",cul)+":"+((m==""?0:double.Parse(m,cul))%60).ToString("00",cul);
			}catch (Exception e){
				ShowError(e,"__main_hours2hhmm");
				return "";
			}
		}
		private string __main_hours2hhmmss (string var__main_h){
			String s= "";
			try {
				// As __main_hours2hhmm but to whole seconds. 5.5 gives 19800, which gives
				// "05:30:00".
				s=(Math.Round((var__main_h==""?0:double.Parse(var__main_h,cul))*3600)).ToString(cul);
				s=((s==""?0:double.Parse(s,cul))-Math.Floor(((s==""?0:double.Parse(s,cul))/86400))*86400).ToString(cul);
				return (Math.Floor(((s==""?0:double.Parse(s,cul))/3600))).ToString("00",cul)+":"+(Math.Floor(((s==""?0:double.Parse(s,cul))/60))%60).ToString("00",cul)+":"+((s==""?0:double.Parse(s,cul))%60).ToString("00",cul);
			}catch (Exception e){
				ShowError(e,"__main_hours2hhmmss");
				return "";
			}
		}
		private string __main_degreera (string var__main_deg){
			try {
				// Degrees of RA become hours at 15 per hour: 82.5 gives "05:30:00".
				return __main_hours2hhmmss(((var__main_deg==""?0:double.Parse(var__main_deg,cul))/15).ToString(cul));
			}catch (Exception e){
				ShowError(e,"__main_degreera");
				return "";
			}
		}
		private string __main_degreede (string var__main_deg){
			String s= "";
			try {
				// Only the magnitude is rounded to arcseconds; the sign comes from the input, so
				// −0.5 gives 1800 seconds and "-00°30'00"".
				s=(Math.Round(Math.Abs((var__main_deg==""?0:double.Parse(var__main_deg,cul)))*3600)).ToString(cul);
				return ((var__main_deg==""?0:double.Parse(var__main_deg,cul))<0?"-":"+")+(Math.Floor(((s==""?0:double.Parse(s,cul))/3600))).ToString("00",cul)+'°'.ToString(cul)+(Math.Floor(((s==""?0:double.Parse(s,cul))/60))%60).ToString("00",cul)+"'"+((s==""?0:double.Parse(s,cul))%60).ToString("00",cul)+'"'.ToString(cul);
			}catch (Exception e){
				ShowError(e,"__main_degreede");
				return "";
			}
		}
    }
}
