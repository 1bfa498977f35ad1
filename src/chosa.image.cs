/*
 * Drives a sky-image viewer form: it builds a survey query and a cache file name from the form's
 * controls, draws a cached image, and handles a field-of-view overlay, a magnifier panel, a
 * palette strip and a scrolling info banner. Shared state lives in string fields named
 * var__main_*, which hold numbers as text in culture cul; every numeric read treats an empty
 * string as 0. __main_buildurl sets var__main_dssfile, which __main_drawdssimage and the reset
 * handler load later. __main_setloupe fills var__main_lupe_0 and var__main_lupe_1, which the
 * mouse-move handler needs before it can copy a magnifier region. Each method catches its own
 * exceptions, and most report them through ShowError and return "".
 */
using System;

namespace Dbasic {
    public partial class b4p {
		/// <summary>
		/// The first close request only hides the info box and cancels the close. A later close,
		/// with the box already hidden, is not cancelled.
		/// </summary>
		private string __main_frmobjects_close (){
			try {
				if (__main_txtobjinfo.Visible.ToString(cul).ToLower(cul)=="true"){
					__main_txtobjinfo.Visible=bool.Parse("false".ToLower(cul));
					__main_frmobjects.cancelClose=true;
				}
				return "";
			}catch (Exception e){
				ShowError(e,"__main_frmobjects_close");
				return "";
			}
		}
		/// <summary>
		/// Returns the text between the first p1 and the next p2 after it. For
		/// x="a&lt;b&gt;c&lt;/b&gt;", p1="&lt;b&gt;" and p2="&lt;/b&gt;": start 1, length 3, the
		/// search for p2 from 4 finds 5, giving SubString(x,4,1)="c". If p1 is not found, the
		/// result is "".
		/// </summary>
		private string __main_extractdata (string var__main_x, string var__main_p1, string var__main_p2){
			String length= "";
			String end= "";
			String start= "";
			try {
				length=(var__main_p1.Length).ToString(cul);
				start=(var__main_x.IndexOf(var__main_p1,0)).ToString(cul);
				if ((start==""?0:double.Parse(start,cul))>-1){
					end=(var__main_x.IndexOf(var__main_p2,(int)((start==""?0:double.Parse(start,cul))+(length==""?0:double.Parse(length,cul))))).ToString(cul);
					return (this.Other.SubString(var__main_x,(int)((start==""?0:double.Parse(start,cul))+(length==""?0:double.Parse(length,cul))),(int)((end==""?0:double.Parse(end,cul))-((start==""?0:double.Parse(start,cul))+(length==""?0:double.Parse(length,cul))))));
				}else{
					return "";
				}
			}catch (Exception e){
				ShowError(e,"__main_extractdata");
				return "";
			}
		}
		/// <summary>
		/// Uses err__main_drawdssimage and k to get one retry path. k becomes 1 before any drawing.
		/// If drawing throws, the catch sets the field to 1 and calls this method again. That call
		/// sees 1, clears it, skips drawing and shows the "No image" message. It then deletes the
		/// cached file and returns "false". Without an exception it returns "true", even when the
		/// file does not exist.
		/// </summary>
		private string __main_drawdssimage (){
			int k= 0;
			try {
				if (err__main_drawdssimage>0 && err__main_drawdssimage==1){
					err__main_drawdssimage=0;
				}else {
					k=1;
					__main_panmag.Visible=bool.Parse("false".ToLower(cul));
					__main_hard.GCCollect();
					if ((System.IO.File.Exists(System.IO.Path.Combine(b4pdir,var__main_dssfile))).ToString(cul).ToLower(cul)=="true"){
						// Scales the file's bitmap into the rectangle x1,y1 to x2,y2 on the image
						// form.
						__main_frmimage.drawImage(__main_frmimage.graphics,this.Other.GetBitmapFromString(var__main_dssfile),(int)(var__main_x1==""?0:double.Parse(var__main_x1,cul)),(int)(var__main_y1==""?0:double.Parse(var__main_y1,cul)),(int)(var__main_x2==""?0:double.Parse(var__main_x2,cul)),(int)(var__main_y2==""?0:double.Parse(var__main_y2,cul)));
						// Keeps the unscaled bitmap in imgorig, because the magnifier copies its
						// regions from there.
						__main_imgorig.MyBitmap=(this.Other.GetBitmapFromString(var__main_dssfile));
						// Callers such as the offline view set var__main_scope to "true" first, so
						// this toggle turns the overlay off and erases it with transColor.
						__main_imgbuttfov_click();
						var__main_rotdeg="0";
						__main_imgbuttrot.Text=((var__main_rotdeg)+'°'.ToString(cul));
					}
					return "true";
				}
				__main_timerbanner.Enabled=bool.Parse("false".ToLower(cul));
				var__main_banner="";
				(((int)(System.Windows.Forms.MessageBox.Show("No image available. Please confirm object name or coordinates."," Chosa Image",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Hand,System.Windows.Forms.MessageBoxDefaultButton.Button1)))).ToString(cul);
				// Removes the cached file so a failed download is not offered again.
				System.IO.File.Delete(System.IO.Path.Combine(b4pdir,var__main_dssfile));
				return "false";
			}catch (Exception e){
				if (k>0){
					lastError=e;err__main_drawdssimage=k;localVars= new string[0];
					return __main_drawdssimage ();
				}
				ShowError(e,"__main_drawdssimage");
				return "";
			}
		}
		/// <summary>
		/// Makes the three magnification menu items act as a single choice, then sets the loupe
		/// factor to 8.
		/// </summary>
		private string __main_mnulupe8_click (){
			try {
				__main_mnulupe8.Checked=bool.Parse("true".ToLower(cul));
				__main_mnulupe4.Checked=bool.Parse("false".ToLower(cul));
				__main_mnulupe2.Checked=bool.Parse("false".ToLower(cul));
				__main_setloupe("8");
				return "";
			}catch (Exception e){
				ShowError(e,"__main_mnulupe8_click");
				return "";
			}
		}
		/// <summary>
		/// Wraps an angle into [0,360) as x - floor(x/360)*360. For example, -30 gives -30 -
		/// (-1)*360 = 330, and 725 gives 5.
		/// </summary>
		private string __main_ang (string var__main_x){
			try {
				return (((var__main_x==""?0:double.Parse(var__main_x,cul))-Math.Floor(((var__main_x==""?0:double.Parse(var__main_x,cul))/360))*360)).ToString(cul);
			}catch (Exception e){
				ShowError(e,"__main_ang");
				return "";
			}
		}
		/// <summary>
		/// Wraps hours into [0,24) the same way. For example, 25.5 gives 1.5 and -1 gives 23.
		/// </summary>
		private string __main_hrs (string var__main_x){
			try {
				return (((var__main_x==""?0:double.Parse(var__main_x,cul))-Math.Floor(((var__main_x==""?0:double.Parse(var__main_x,cul))/24))*24)).ToString(cul);
			}catch (Exception e){
				ShowError(e,"__main_hrs");
				return "";
			}
		}
		/// <summary>
		/// Returns the view to minimum zoom and 0° rotation and hides the magnifier. It rebuilds
		/// the palette strip, reloads the image from var__main_dssfile and redraws it. Header
		/// example: filedata[1]="m31" at zoom "100" gives "M31 (100%)"; a null entry gives "".
		/// </summary>
		private string __main_imgbuttreset_click (){
			String a= "";
			String b= "";
			try {
				var__main_zoom=var__main_minzoom;
				var__main_rotdeg="0";
				__main_panmag.Visible=bool.Parse("false".ToLower(cul));
				__main_imgbuttrot.Text=((var__main_rotdeg)+'°'.ToString(cul));
				if (cPPC.ToLower(cul)=="true"){
					__main_imgpal.MyBitmap=(this.Other.GetBitmapFromString(var__main_palette));
				}else {
					// Works on a new Bitmap built from imgpalorig, so the flip below never changes
					// the stored original.
					__main_imgpal.MyBitmap=(this.Other.GetBitmapFromString(new System.Drawing.Bitmap(__main_imgpalorig.MyBitmap)));
				}
				b=var__main_filedata[8];
				// A "true" in filedata[8] means the image was fetched inverted, so the palette
				// strip is flipped to match.
				if ((b==null?"":b).ToLower(cul)=="true"){
					__main_imgpal.MyBitmap=(this.Other.GetBitmapFromString(__main_drp.FlipVertical(__main_imgpal.MyBitmap)));
				}
				__main_imgorig.MyBitmap=(this.Other.GetBitmapFromString(var__main_dssfile));
				__main_frmimage.drawImage(__main_frmimage.graphics,this.Other.GetBitmapFromString(new System.Drawing.Bitmap(__main_imgorig.MyBitmap)),(int)(var__main_x1==""?0:double.Parse(var__main_x1,cul)),(int)(var__main_y1==""?0:double.Parse(var__main_y1,cul)),(int)(var__main_x2==""?0:double.Parse(var__main_x2,cul)),(int)(var__main_y2==""?0:double.Parse(var__main_y2,cul)));
				a=var__main_filedata[1];
				__main_imgbutthead.Text=(a==null?"":a).ToUpper(cul)+" ("+var__main_zoom+"%)";
				return "";
			}catch (Exception e){
				ShowError(e,"__main_imgbuttreset_click");
				return "";
			}
		}
		private string __main_imgmag_click (){
			try {
				__main_panmag.Visible=bool.Parse("false".ToLower(cul));
				return "";
			}catch (Exception e){
				ShowError(e,"__main_imgmag_click");
				return "";
			}
		}
		private string __main_mnusourcedata_click (){
			try {
				__main_imgbutthead_click();
				return "";
			}catch (Exception e){
				ShowError(e,"__main_mnusourcedata_click");
				return "";
			}
		}
		/// <summary>
		/// Converts right ascension from degrees to hours by dividing by 15, then splits the result
		/// into whole hours, minutes and seconds for the three numeric controls. For example, 187.5
		/// gives 12.5 h, so hours 12, minutes 30 and seconds 0.
		/// </summary>
		private string __main_decra2numval (string var__main_x){
			String hours= "";
			String minutes= "";
			String seconds= "";
			try {
				var__main_x=((var__main_x==""?0:double.Parse(var__main_x,cul))/15).ToString(cul);
				hours=(Math.Floor((var__main_x==""?0:double.Parse(var__main_x,cul)))).ToString(cul);
				minutes=(((var__main_x==""?0:double.Parse(var__main_x,cul))-(hours==""?0:double.Parse(hours,cul)))*60).ToString(cul);
				seconds=((((minutes==""?0:double.Parse(minutes,cul))-Math.Floor((minutes==""?0:double.Parse(minutes,cul))))*60)).ToString(cul);
				__main_numradeg.Value=((int)(Math.Floor((hours==""?0:double.Parse(hours,cul)))));
				__main_numramin.Value=((int)(Math.Floor((minutes==""?0:double.Parse(minutes,cul)))));
				__main_numrasec.Value=((int)(Math.Floor((seconds==""?0:double.Parse(seconds,cul)))));
				return "";
			}catch (Exception e){
				ShowError(e,"__main_decra2numval");
				return "";
			}
		}
		/// <summary>
		/// Format "zzz" yields the local UTC offset, such as "+01:00". The colon is replaced,
		/// giving "+01.00", which is stored in var__main_zt and returned. timeFormat is switched to
		/// "zzz" only for this call and then set back to "HH:mm:ss".
		/// </summary>
		private string __main_gettimezone (){
			try {
				timeFormat="zzz".Replace("M","m").Replace("S","s").Replace("T","t");
				var__main_zt=(new DateTime(System.DateTime.Now.Ticks)).ToString(timeFormat,cul).Replace(":",".");
				timeFormat="HH:mm:ss".Replace("M","m").Replace("S","s").Replace("T","t");
				return (var__main_zt);
			}catch (Exception e){
				ShowError(e,"__main_gettimezone");
				return "";
			}
		}
		private string __main_imgbuttoffline_click (){
			try {
				// Fills the file list only when it is empty, so later openings reuse the list.
				if ((__main_lstfiles.Items.Count).ToString(cul)=="0"){
					__main_listimages();
				}
				__main_frmoffline.show();
				return "";
			}catch (Exception e){
				ShowError(e,"__main_imgbuttoffline_click");
				return "";
			}
		}
		private string __main_mnusetting_click (){
			try {
				// Loads the city CSV once, when the grid's view has no rows. It then gives the
				// first two columns half the grid width minus 20 each (a width of 240 gives 100
				// each) and hides columns 2 to 4 with width 0.
				if (__main_tblcity.dataTable.DefaultView.Count<1){
					__main_tblcity.LoadCSV("citylist.csv",',',bool.Parse("true".ToLower(cul)),bool.Parse("true".ToLower(cul)));
					__main_tblcity.TableStyles[0].GridColumnStyles[__main_tblcity.TableStyles[0].GridColumnStyles[0].MappingName].Width=(int)((__main_tblcity.Width)/2.0-20);
					__main_tblcity.TableStyles[0].GridColumnStyles[__main_tblcity.TableStyles[0].GridColumnStyles[1].MappingName].Width=(int)((__main_tblcity.Width)/2.0-20);
					__main_tblcity.TableStyles[0].GridColumnStyles[__main_tblcity.TableStyles[0].GridColumnStyles[2].MappingName].Width=0;
					__main_tblcity.TableStyles[0].GridColumnStyles[__main_tblcity.TableStyles[0].GridColumnStyles[3].MappingName].Width=0;
					__main_tblcity.TableStyles[0].GridColumnStyles[__main_tblcity.TableStyles[0].GridColumnStyles[4].MappingName].Width=0;
				}
				__main_frmsetting.show();
				// Selects row var__main_lastcity in the first visible column once the form is
				// shown.
				__main_tblcity.CurrentCell=new System.Windows.Forms.DataGridCell((int)(var__main_lastcity==""?0:double.Parse(var__main_lastcity,cul)),__main_tblcity.dataTable.Columns[__main_tblcity.TableStyles[0].GridColumnStyles[0].MappingName].Ordinal);
				return "";
			}catch (Exception e){
				ShowError(e,"__main_mnusetting_click");
				return "";
			}
		}
		private string __main_imgbuttscopecancel_click (){
			try {
				__main_panscope.Visible=bool.Parse("false".ToLower(cul));
				// With scope set to "true", the next __main_imgbuttfov_click toggles it to "false"
				// and erases the overlay.
				var__main_scope="true";
				return "";
			}catch (Exception e){
				ShowError(e,"__main_imgbuttscopecancel_click");
				return "";
			}
		}
		private string __main_frmimage_mousemove (string var__main_x, string var__main_y){
			try {
				// Does nothing unless the magnifier panel is visible.
				if (__main_panmag.Visible.ToString(cul).ToLower(cul)=="false"){
					return "";
				}
				// Copies a lupe_1-sized square of imgorig to the magnifier, offset by lupe_0 so
				// the pointer is at its centre. y1 shifts the vertical origin. For example, fg=1,
				// x=100, y=150, y1=30, lupe_0=30 and lupe_1=60 give a left edge of 170, a top edge
				// of 300-30-60=210, and a 60x60 square.
				__main_imgmag.MyBitmap=(this.Other.GetBitmapFromString(__main_dr.CopyImage(__main_imgorig.MyBitmap,(int)(((var__main_x==""?0:double.Parse(var__main_x,cul))*2)/(var__main_fg==""?0:double.Parse(var__main_fg,cul))-(var__main_lupe_0==""?0:double.Parse(var__main_lupe_0,cul))),(int)((((var__main_y==""?0:double.Parse(var__main_y,cul))*2)/(var__main_fg==""?0:double.Parse(var__main_fg,cul))-(var__main_lupe_0==""?0:double.Parse(var__main_lupe_0,cul)))-((var__main_y1==""?0:double.Parse(var__main_y1,cul))*2)/(var__main_fg==""?0:double.Parse(var__main_fg,cul))),(int)(var__main_lupe_1==""?0:double.Parse(var__main_lupe_1,cul)),(int)(var__main_lupe_1==""?0:double.Parse(var__main_lupe_1,cul)))));
				// Only a pointer above and left of the centre (xc,yc) moves the panel to
				// var__main_pandown. Every other position uses var__main_pantop.
				if ((var__main_y==""?0:double.Parse(var__main_y,cul))<(var__main_yc==""?0:double.Parse(var__main_yc,cul))){
					if ((var__main_x==""?0:double.Parse(var__main_x,cul))<(var__main_xc==""?0:double.Parse(var__main_xc,cul))){
						__main_panmag.Top=(int)(var__main_pandown==""?0:double.Parse(var__main_pandown,cul));
					}else {
						__main_panmag.Top=(int)(var__main_pantop==""?0:double.Parse(var__main_pantop,cul));
					}
				}else {
					__main_panmag.Top=(int)(var__main_pantop==""?0:double.Parse(var__main_pantop,cul));
				}
				return "";
			}catch (Exception e){
				ShowError(e,"__main_frmimage_mousemove");
				return "";
			}
		}
		private string __main_imgbuttobject_click (){
			try {
				// Hides the object table's column headers before the objects form is shown.
				__main_tblobj.TableStyles[0].ColumnHeadersVisible=bool.Parse("false".ToLower(cul));
				__main_frmobjects.show();
				return "";
			}catch (Exception e){
				ShowError(e,"__main_imgbuttobject_click");
				return "";
			}
		}
		private string __main_imgbuttfov_click (){
			try {
				// Flips var__main_scope between "true" and "false".
				var__main_scope=(!(var__main_scope.ToLower(cul)=="true")).ToString(cul).ToLower(cul);
				if (var__main_scope.ToLower(cul)=="true"){
					// When the telescope field (scope_fov) is larger than the image size, there is
					// no circle to draw, so the toggle is reverted and only a message is shown.
					if ((var__main_scope_fov==""?0:double.Parse(var__main_scope_fov,cul))>(var__main_size==""?0:double.Parse(var__main_size,cul))){
						(((int)(System.Windows.Forms.MessageBox.Show("This field of view is within the telescope's field."," Chosa",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Asterisk,System.Windows.Forms.MessageBoxDefaultButton.Button1)))).ToString(cul);
						var__main_scope="false";
						return "";
					}
					__main_frmimage.line(__main_frmimage.foreGraphics,(int)(var__main_x1==""?0:double.Parse(var__main_x1,cul)),(int)(var__main_y1==""?0:double.Parse(var__main_y1,cul)),(int)(var__main_x2==""?0:double.Parse(var__main_x2,cul)),(int)(var__main_y2==""?0:double.Parse(var__main_y2,cul)),System.Drawing.Color.FromArgb(0,0,64),true,true);
					// The circle radius is the image half-width scaled by scope_fov/size. For
					// example, xc=120, size 0.5 and fov 0.25 give a radius of 60.
					__main_frmimage.circle(__main_frmimage.foreGraphics,(int)(var__main_xc==""?0:double.Parse(var__main_xc,cul)),(int)(var__main_yc==""?0:double.Parse(var__main_yc,cul)),(int)(((var__main_xc==""?0:double.Parse(var__main_xc,cul))/(var__main_size==""?0:double.Parse(var__main_size,cul)))*(var__main_scope_fov==""?0:double.Parse(var__main_scope_fov,cul))),System.Drawing.Color.FromArgb(-16777216)
					,true);
				}else {
					// Draws the same call in transColor to remove the overlay from the foreground
					// layer.
					__main_frmimage.line(__main_frmimage.foreGraphics,(int)(var__main_x1==""?0:double.Parse(var__main_x1,cul)),(int)(var__main_y1==""?0:double.Parse(var__main_y1,cul)),(int)(var__main_x2==""?0:double.Parse(var__main_x2,cul)),(int)(var__main_y2==""?0:double.Parse(var__main_y2,cul)),transColor,true,true);
				}
				return "";
			}catch (Exception e){
				ShowError(e,"__main_imgbuttfov_click");
				return "";
			}
		}
		private string __main_imgbuttofflineview_click (){
			String a= "";
			try {
				// With no list selection there is nothing to open.
				if (__main_lstfiles.SelectedIndex<0){
					return "";
				}
				var__main_database="false";
				// Set to "true" so the toggle inside __main_drawdssimage leaves the overlay off.
				var__main_scope="true";
				var__main_dssfile=(__main_alfiles[__main_lstfiles.SelectedIndex]).ToString();
				__main_getimagedata(var__main_dssfile);
				// Builds the banner from the image data, replacing line breaks with two spaces and
				// adding four trailing spaces as a gap before the text scrolls again.
				var__main_banner=" *** "+(var__main_img_data.Replace("\r\n","  "))+' '.ToString(cul)+' '.ToString(cul)+' '.ToString(cul)+' '.ToString(cul);
				// Set again after __main_getimagedata, so __main_drawdssimage loads the selected
				// list entry.
				var__main_dssfile=(__main_alfiles[__main_lstfiles.SelectedIndex]).ToString();
				var__main_zoom=var__main_minzoom;
				__main_imgmag.MyBitmap=(this.Other.GetBitmapFromString(""));
				a=var__main_filedata[1];
				__main_imgbutthead.Text=(a==null?"":a).ToUpper(cul)+" ("+var__main_zoom+"%)";
				__main_drawdssimage();
				__main_frmimage.show();
				// The banner timer runs only while the banner label is visible.
				__main_timerbanner.Enabled=bool.Parse(__main_labban.Visible.ToString(cul).ToLower(cul));
				return "";
			}catch (Exception e){
				ShowError(e,"__main_imgbuttofflineview_click");
				return "";
			}
		}
		private string __main_mnuupdate_click (){
			try {
				// Opens var__main_browser at one of two download addresses, chosen by cPPC.
				if (cPPC=="true"){
					this.Other.Shell(var__main_browser,"http://www.downloads.example/chosa/chosa.cab");
				}else {
					this.Other.Shell(var__main_browser,"http://www.downloads.example/chosa/chosa_desktop_setup.exe");
				}
				return "";
			}catch (Exception e){
				ShowError(e,"__main_mnuupdate_click");
				return "";
			}
		}
		private string __main_mnulupe2_click (){
			try {
				__main_mnulupe2.Checked=bool.Parse("true".ToLower(cul));
				__main_mnulupe4.Checked=bool.Parse("false".ToLower(cul));
				__main_mnulupe8.Checked=bool.Parse("false".ToLower(cul));
				__main_setloupe("2");
				return "";
			}catch (Exception e){
				ShowError(e,"__main_mnulupe2_click");
				return "";
			}
		}
		private string __main_imgbuttinfo_click (){
			try {
				// Toggles the banner timer and the banner label separately, then hides the palette
				// strip if it is shown.
				__main_timerbanner.Enabled=bool.Parse((!(__main_timerbanner.Enabled.ToString(cul).ToLower(cul)=="true")).ToString(cul).ToLower(cul));
				__main_labban.Visible=bool.Parse((!(__main_labban.Visible.ToString(cul).ToLower(cul)=="true")).ToString(cul).ToLower(cul));
				if (__main_imgpal.Visible.ToString(cul).ToLower(cul)=="true"){
					__main_imgpal.Visible=bool.Parse("false".ToLower(cul));
				}
				return "";
			}catch (Exception e){
				ShowError(e,"__main_imgbuttinfo_click");
				return "";
			}
		}
		private string __main_buildurl (){
			String grid= "";
			try {
				var__main_position=__main_txtposition.Text;
				var__main_size=(__main_numfov.Value).ToString(cul);
				if ((__main_radmin.Checked).ToString(cul).ToLower(cul)=="true"){
					// Converts the field of view from arcminutes or arcseconds to degrees,
					// formatted "n4" in cul. For example, 30 arcmin gives "0.5000".
					var__main_size=((var__main_size==""?0:double.Parse(var__main_size,cul))/60).ToString("N4".ToLower(cul),cul);
				}
				if ((__main_radsec.Checked).ToString(cul).ToLower(cul)=="true"){
					var__main_size=((var__main_size==""?0:double.Parse(var__main_size,cul))/3600).ToString("N4".ToLower(cul),cul);
				}
				var__main_rot=(__main_numrotation.Value).ToString(cul);
				if ((__main_chkinvert.Checked).ToString(cul).ToLower(cul)=="true"){
					var__main_inv="1";var__main_invert="&Invert=1";
				}else {
					var__main_inv="0";var__main_invert="";
				}
				// The first ten lookup tables are passed by name. Later entries map to
				// "colortables/<lower-case name>.bin".
				if (__main_cmblut.SelectedIndex<10){
					var__main_lut=(__main_cmblut.Items[__main_cmblut.SelectedIndex]).ToString();
				}else {
					var__main_lut=("colortables/"+(__main_cmblut.Items[__main_cmblut.SelectedIndex]).ToString().ToLower(cul))+".bin";
				}
				var__main_scaling=(__main_cmbscaling.Items[__main_cmbscaling.SelectedIndex]).ToString();
				if ((__main_chkgrid.Checked).ToString(cul).ToLower(cul)=="true"){
					grid="&Grid=&Gridlabels=1";
				}
				// Builds the cache name from position, size, scaling, table name, rotation and
				// invert flag, such as "<dir>\dss\M31-0.5000-Log-Gray-0-0.jpg". Identical settings
				// therefore reuse the same file.
				var__main_dssfile=(b4pdir+"\\dss\\")+__main_txtposition.Text+"-"+var__main_size+"-"+var__main_scaling+"-"+(__main_cmblut.Items[__main_cmblut.SelectedIndex]).ToString()+"-"+var__main_rot+"-"+var__main_inv+".jpg";
				// Builds a SkyView query for the DSS2IR survey in J2000, with a square field of
				// var__main_size on each side and 480 pixels. The grid and invert parameters are
				// appended only when their boxes are checked.
				var__main_dssurl="http://skyview.gsfc.nasa.gov/cgi-bin/runquery.pl?survey=DSS2IR&coordinates=J2000.0&Resolver=SIMBAD-NED&projection=Tan&Scaling="+var__main_scaling+"&sampler=NN&lut="+var__main_lut+"&size="+var__main_size+","+var__main_size+"&pixels=480&Rotation="+var__main_rot+"&position="+var__main_position+grid+var__main_invert;
				return "";
			}catch (Exception e){
				ShowError(e,"__main_buildurl");
				return "";
			}
		}
		private string __main_cmblut_selectionchanged (string var__main_index, string var__main_value){
			try {
				// Paints over the palette preview area at fixed coordinates before the new strip
				// is loaded.
				__main_frmmain.line(__main_frmmain.graphics,134,164,228,176,System.Drawing.Color.FromArgb(-3750970),true,false);
				var__main_palette="pal\\"+var__main_value+".gif";
				__main_imgcol.MyBitmap=(this.Other.GetBitmapFromString(var__main_palette));
				// Flips the preview when invert is checked, so it matches the inverted lookup
				// table.
				if (__main_chkinvert.Checked.ToString(cul).ToLower(cul)=="true"){
					__main_imgcol.MyBitmap=(this.Other.GetBitmapFromString(__main_drp.FlipVertical(__main_imgcol.MyBitmap)));
				}
				return "";
			}catch (Exception e){
				ShowError(e,"__main_cmblut_selectionchanged");
				return "";
			}
		}
		private string __main_setloupe (string var__main_f){
			try {
				// The half-width of the source square is xc/(f*fg), and the full side is twice
				// that. For example, xc=120, fg=1 and f=4 give 30 and 60. A larger f copies a
				// smaller square, so the panel shows it larger.
				var__main_lupe_0=((var__main_xc==""?0:double.Parse(var__main_xc,cul))/((var__main_f==""?0:double.Parse(var__main_f,cul))*(var__main_fg==""?0:double.Parse(var__main_fg,cul)))).ToString(cul);
				var__main_lupe_1=(((var__main_lupe_0==""?0:double.Parse(var__main_lupe_0,cul))*2)).ToString(cul);
				// Refreshes the magnifier at the image centre with the new size.
				__main_frmimage_mousemove(var__main_xc,var__main_yc);
				return "";
			}catch (Exception e){
				ShowError(e,"__main_setloupe");
				return "";
			}
		}
		private string __main_imgbuttlupe_click (){
			try {
				// The loupe needs the minimum zoom. The return value 7 is DialogResult.No, which
				// leaves everything unchanged.
				if (!CompareEqual(var__main_zoom,var__main_minzoom)){
					if ((((int)(System.Windows.Forms.MessageBox.Show("The loupe works with "+var__main_minzoom+"% zoom factor only. Reset?"," Chosa",System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Question,System.Windows.Forms.MessageBoxDefaultButton.Button1)))).ToString(cul)==""+7){
						return "";
					}
					var__main_zoom=var__main_minzoom;
					__main_zoompicture("0");
				}
				// Toggles the magnifier panel, then draws it at the centre.
				__main_panmag.Visible=bool.Parse((!(__main_panmag.Visible.ToString(cul).ToLower(cul)=="true")).ToString(cul).ToLower(cul));
				__main_frmimage_mousemove(var__main_xc,var__main_yc);
				return "";
			}catch (Exception e){
				ShowError(e,"__main_imgbuttlupe_click");
				return "";
			}
		}
		private string __main_parallacticangle (string var__main_ra, string var__main_de){
			try {
				// Parallactic angle atan2(sin H, tan φ·cos δ − sin δ·cos H), with hour angle H =
				// sl − ra and latitude φ = gb. All inputs and the result are in radians, and the
				// result lies in (−π, π].
				return (Math.Atan2(Math.Sin((var__main_sl==""?0:double.Parse(var__main_sl,cul))-(var__main_ra==""?0:double.Parse(var__main_ra,cul))),(Math.Tan(var__main_gb==""?0:double.Parse(var__main_gb,cul))*Math.Cos(var__main_de==""?0:double.Parse(var__main_de,cul))-Math.Sin(var__main_de==""?0:double.Parse(var__main_de,cul))*Math.Cos((var__main_sl==""?0:double.Parse(var__main_sl,cul))-(var__main_ra==""?0:double.Parse(var__main_ra,cul)))))).ToString(cul);
			}catch (Exception e){
				ShowError(e,"__main_parallacticangle");
				return "";
			}
		}
		private string __main_txtposition_lostfocus (){
			try {
				// Turns SIPEnabled off when the position box loses focus.
				__main_hard.SIPEnabled=bool.Parse("false".ToLower(cul));
				return "";
			}catch (Exception e){
				ShowError(e,"__main_txtposition_lostfocus");
				return "";
			}
		}
		private string __main_mnushowpalette_click (){
			try {
				// Toggles the palette strip. If the banner is visible, it is then hidden and its
				// timer stopped.
				__main_imgpal.Visible=bool.Parse((!(__main_imgpal.Visible.ToString(cul).ToLower(cul)=="true")).ToString(cul).ToLower(cul));
				if (__main_labban.Visible.ToString(cul).ToLower(cul)=="false"){
					return "";
				}
				__main_labban.Visible=bool.Parse("false".ToLower(cul));
				__main_timerbanner.Enabled=bool.Parse("false".ToLower(cul));
				return "";
			}catch (Exception e){
				ShowError(e,"__main_mnushowpalette_click");
				return "";
			}
		}
    }
}
