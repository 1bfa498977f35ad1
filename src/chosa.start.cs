/*
 * Code behind the main Chosa form, working on string-typed fields parsed and formatted with the
 * culture `cul`, where an empty string counts as 0. `__main_app_start` builds the helper objects
 * and lays out the form. `__main_imgbutthead_click` then chains `__main_azimuth`,
 * `__main_riseset`, `__main_equator2ecliptic` and `__main_galactic`, which pass their results back
 * through shared `var__main_*` fields rather than return values. Every method returns "" and
 * reports any exception through `ShowError` with its own name.
 */
namespace Dbasic{using Dbasic.EnhancedControls;using System;using System.Threading;using System.Runtime;using System.IO;using System.ComponentModel;using System.Drawing;using System.Collections;using System.Windows.Forms;using System.Data;

public partial class b4p{
/// <summary>
/// Works out the horizontal position for inputs r and d, read as angles in radians, using the
/// fields `var__main_sl` and `var__main_gb`. It builds three components x, z and y, then stores
/// them into `var__main_az` (from `__main_atnq(x, z)`) and `var__main_ho`. Example: d=0, r=sl and
/// gb=0 give x=0, z=0 and y=1, so ho = Atan(1/0) = Atan(+∞) = π/2.
/// </summary>
private string __main_azimuth(string var__main_r,string var__main_d)

{
string var__main_x=""; 
string var__main_y=""; 
string var__main_z=""; 
try{
var__main_x=(-Math.Cos((var__main_d==""?0:double.Parse(var__main_d,cul))) * Math.Sin((var__main_sl==""?0:double.Parse(var__main_sl,cul)) - (var__main_r==""?0:double.Parse(var__main_r,cul)))).ToString(cul);
var__main_z=((Math.Sin((var__main_d==""?0:double.Parse(var__main_d,cul))) * Math.Cos((var__main_gb==""?0:double.Parse(var__main_gb,cul)))) - (Math.Cos((var__main_d==""?0:double.Parse(var__main_d,cul))) * Math.Cos((var__main_sl==""?0:double.Parse(var__main_sl,cul)) - (var__main_r==""?0:double.Parse(var__main_r,cul))) * Math.Sin((var__main_gb==""?0:double.Parse(var__main_gb,cul))))).ToString(cul);
var__main_y=((Math.Sin((var__main_d==""?0:double.Parse(var__main_d,cul))) * Math.Sin((var__main_gb==""?0:double.Parse(var__main_gb,cul)))) + (Math.Cos((var__main_d==""?0:double.Parse(var__main_d,cul))) * Math.Cos((var__main_sl==""?0:double.Parse(var__main_sl,cul)) - (var__main_r==""?0:double.Parse(var__main_r,cul))) * Math.Cos((var__main_gb==""?0:double.Parse(var__main_gb,cul))))).ToString(cul);
var__main_az=__main_atnq(var__main_x,var__main_z);
// The result is the arctangent of y over the horizontal length √(x²+z²), so ho stays between −π/2
// and π/2.
var__main_ho=Math.Atan((var__main_y==""?0:double.Parse(var__main_y,cul)) / Math.Sqrt((var__main_x==""?0:double.Parse(var__main_x,cul)) * (var__main_x==""?0:double.Parse(var__main_x,cul)) + (var__main_z==""?0:double.Parse(var__main_z,cul)) * (var__main_z==""?0:double.Parse(var__main_z,cul)))).ToString(cul);
return "";
} catch (Exception e) {
ShowError(e,"__main_azimuth");
return "";
}
}

private string __main_imginfopic_click()

{
try{
// Flips the flag in `var__main_center` between "true" and "false" whatever its case. For example,
// "True" lowercases to "true", is negated and is stored as "false".
var__main_center=((!(var__main_center.ToLower(cul)=="true"))).ToString(cul).ToLower(cul);
if(var__main_center.ToLower(cul)=="true"){
__main_imginfopic.MyImageMode="ccenterimage";
}else{

__main_imginfopic.MyImageMode="cstretchimage";
}//end if
return "";
} catch (Exception e) {
ShowError(e,"__main_imginfopic_click");
return "";
}
}

/// <summary>
/// Splits a decimal angle x into whole degrees, minutes and seconds on the three numeric controls.
/// For x=-12.5, fp=12, f=30 and xp=0; fp then becomes -12, so the controls show -12, 30 and 0.
/// </summary>
private string __main_decde2numval(string var__main_x)

{
string var__main_f="";
string var__main_fp="";
string var__main_xp="";
try{
var__main_fp=(Math.Floor(Math.Abs((var__main_x==""?0:double.Parse(var__main_x,cul))))).ToString(cul);
var__main_f=((Math.Abs((var__main_x==""?0:double.Parse(var__main_x,cul))) - (var__main_fp==""?0:double.Parse(var__main_fp,cul))) * 60).ToString(cul);
var__main_xp=(((var__main_f==""?0:double.Parse(var__main_f,cul)) - Math.Floor((var__main_f==""?0:double.Parse(var__main_f,cul)))) * 60).ToString(cul);
// The sign is worked out on the absolute value and put back on degrees only.
if((var__main_x==""?0:double.Parse(var__main_x,cul))<0){
var__main_fp=(-(var__main_fp==""?0:double.Parse(var__main_fp,cul))).ToString(cul);
}//end if
__main_numdecdeg.Value=((int)Math.Floor((var__main_fp==""?0:double.Parse(var__main_fp,cul))));
__main_numdecmin.Value=((int)Math.Floor((var__main_f==""?0:double.Parse(var__main_f,cul))));
__main_numdecsec.Value=((int)Math.Floor((var__main_xp==""?0:double.Parse(var__main_xp,cul))));
// When the degree part is 0, a minus sign on it would be lost, so it moves to minutes, or to
// seconds if minutes are 0. Example: x=-0.5 shows 0, -30 and 0. This is why `__main_app_start`
// gives the minute and second controls negative minimums.
if((var__main_x==""?0:double.Parse(var__main_x,cul))<0 && __main_numdecdeg.Value==0){
if(__main_numdecmin.Value>0){__main_numdecmin.Value=-__main_numdecmin.Value;}else{__main_numdecsec.Value=-__main_numdecsec.Value;}
}//end if
return "";
} catch (Exception e) {
ShowError(e,"__main_decde2numval");
return "";
}
}

private string __main_exitprogram()

{
string var__main_answer="";
try{
var__main_answer=((int)System.Windows.Forms.MessageBox.Show("Sure to close Chosa?"," Confirmation",System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Question,System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul);
// The value 7 is `DialogResult.No`, so answering No sets `cancelClose` and leaves without saving.
if(LCompareEqual(var__main_answer,"7")){
__main_frmmain.cancelClose=true;
return "";
}//end if
// The condition is always true, so the wait cursor shows while the ini file is saved and the path
// is registered. The matching line further down, with "false", puts the default cursor back.
System.Windows.Forms.Cursor.Current=(("true".ToLower(cul))=="true")?System.Windows.Forms.Cursors.WaitCursor:System.Windows.Forms.Cursors.Default;
__main_saveinifile();
__main_registerpath();
if(cPPC=="true"){
__main_hard.BackLightNormal();
__main_hard.GCCollect();
}//end if
System.Windows.Forms.Cursor.Current=(("false".ToLower(cul))=="true")?System.Windows.Forms.Cursors.WaitCursor:System.Windows.Forms.Cursors.Default;
return "";
} catch (Exception e) {
ShowError(e,"__main_exitprogram");
return "";
}
}

private string __main_cmblast_selectionchanged(string var__main_index,string var__main_value)

{
try{
// Copies the chosen entry's value into the position text box; the index is not used.
__main_txtposition.Text=var__main_value;
return "";
} catch (Exception e) {
ShowError(e,"__main_cmblast_selectionchanged");
return "";
}
}

/// <summary>
/// Sets up the program once at start-up. Order matters: `__main_hard` must exist before `GCCollect`
/// runs in the PPC branch, and `__main_loadini` must run before `var__main_zt` is used.
/// </summary>
private string __main_app_start()

{
Color var__main_d;
try{
// `Hashtable.Add` throws on a duplicate key, so the old entry is removed first and a repeated
// start-up replaces it. The `Contains` check below guards the reverse map from object to name in
// the same way.
htControls.Remove("__main_reg");
__main_reg=new Registry.Registry();
htControls.Add("__main_reg",__main_reg);
if(!CEnhancedObject.htShemotAzamim.Contains(__main_reg)){
CEnhancedObject.htShemotAzamim.Add(__main_reg,"__main_reg");
}//end if
// The registry object is pointed at the current-user root before `__main_registration` runs.
__main_reg.RootKey(Registry.Registry.rtCurrentUser);
htControls.Remove("__main_input");
__main_input=new ControlsExDevice.InputBox();
htControls.Add("__main_input",__main_input);
if(!CEnhancedObject.htShemotAzamim.Contains(__main_input)){
CEnhancedObject.htShemotAzamim.Add(__main_input,"__main_input");
}//end if
__main_registration();
System.Windows.Forms.Cursor.Current=(("true".ToLower(cul))=="true")?System.Windows.Forms.Cursors.WaitCursor:System.Windows.Forms.Cursors.Default;
htControls.Remove("__main_hard");
__main_hard=new System.Hardware();
htControls.Add("__main_hard",__main_hard);
if(!CEnhancedObject.htShemotAzamim.Contains(__main_hard)){
CEnhancedObject.htShemotAzamim.Add(__main_hard,"__main_hard");

}//end if
htControls.Remove("__main_dr");
__main_dr=new dzImage.ImageClass();
htControls.Add("__main_dr",__main_dr);
if(!CEnhancedObject.htShemotAzamim.Contains(__main_dr)){
CEnhancedObject.htShemotAzamim.Add(__main_dr,"__main_dr");
}//end if
htControls.Remove("__main_drp");
__main_drp=new dzImage.ImageClass();
htControls.Add("__main_drp",__main_drp);
if(!CEnhancedObject.htShemotAzamim.Contains(__main_drp)){
CEnhancedObject.htShemotAzamim.Add(__main_drp,"__main_drp");
}//end if
// On the PPC build, the notify icon is created and a Windows-folder browser path is used.
// Otherwise the backlight and minimize menus are disabled and the Program Files browser path is
// used.
if(cPPC=="true"){
__main_hard.GCCollect();
htControls.Remove("__main_ni");
__main_ni=new NotifyIconNS.NotifyIcon();
htControls.Add("__main_ni",__main_ni);
if(!CEnhancedObject.htShemotAzamim.Contains(__main_ni)){
CEnhancedObject.htShemotAzamim.Add(__main_ni,"__main_ni");
}//end if
__main_ni.Click+=CEnhancedObject.MetapelEruim;__main_ni.Add();

var__main_browser="\\windows\\iexplore.exe";
}else{

__main_txtposition.Width=195;
__main_mnubacklight.Enabled=(("false".ToLower(cul))=="true");
__main_mnuminimize.Enabled=(("false".ToLower(cul))=="true");
var__main_browser="c:\\program files\\internet explorer\\iexplore.exe";
}//end if
__main_loadini();
// `var__main_deltat` is `var__main_zt` as a fraction of a day; for example, zt "2" gives about
// 0.0833.
var__main_deltat=((var__main_zt==""?0:double.Parse(var__main_zt,cul)) / 24).ToString(cul);
// After lowercasing, every 'm' becomes 'M', which gives "ddd MMM dd, yyyy". The replacements on
// the time format leave "HH:mm:ss" unchanged.
dateFormat="ddd mmm dd, yyyy".ToLower(cul).Replace("m","M");
timeFormat="HH:mm:ss".Replace("M","m").Replace("S","s").Replace("T","t");
// -16777216 is 0xFF000000, which is opaque black. It is used as both the transparent colour and
// the foreground brush colour.
var__main_d=Color.FromArgb(-16777216);
transColor=var__main_d;
foreBrush.Color=var__main_d;
__main_frmimage.ForeLayer=(("true".ToLower(cul))=="true");
htControls.Remove("__main_flb");
__main_flb=new FormLib.FormLib((System.Windows.Forms.Form)CEnhancedObject.GetControlStringOrRef("main","frmOffline"),this);
htControls.Add("__main_flb",__main_flb);
if(!CEnhancedObject.htShemotAzamim.Contains(__main_flb)){
CEnhancedObject.htShemotAzamim.Add(__main_flb,"__main_flb");
}//end if
htControls.Remove("__main_offline");
__main_offline=new FormLib.ContextMenu();
htControls.Add("__main_offline",__main_offline);
if(!CEnhancedObject.htShemotAzamim.Contains(__main_offline)){
CEnhancedObject.htShemotAzamim.Add(__main_offline,"__main_offline");
}//end if
__main_offline.Click+=CEnhancedObject.MetapelEruim;__main_offline.AddItem("&Delete");

__main_offline.AddItem("&Open");

__main_offline.AddItem("&Properties");

// Attaches the three-item menu (Delete, Open, Properties) to the `lstFiles` control on the offline
// form.
__main_flb.AddContextMenu(CEnhancedObject.GetControlStringOrRef("main","lstFiles"),__main_offline.Value);
if(screenY>400){
__main_changetovga();
}//end if
System.IO.Directory.CreateDirectory(System.IO.Path.Combine(b4pdir,b4pdir+"\\dss"));
__main_cmbscaling.SelectedIndex=0;
__main_cmblut.SelectedIndex=0;
__main_frmmain.show();
__main_frmmain.Refresh();
// With no chosa.ini in `b4pdir`, the settings dialog opens right after the main form is shown.
if((System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"chosa.ini"))).ToString(cul).ToLower(cul)=="false"){
__main_mnusetting_click();
}//end if
// Panel positions scale with `var__main_fg`; for example, fg "2" puts `panscope` at Left 80 and
// Top 90.
__main_panscope.Left=((int)(40*(var__main_fg==""?0:double.Parse(var__main_fg,cul))));
__main_panscope.Top=((int)(45*(var__main_fg==""?0:double.Parse(var__main_fg,cul))));
__main_paninfo.Left=0;
__main_paninfo.Top=0;
__main_panradec.Left=0;__main_panradec.Top=((int)(55*(var__main_fg==""?0:double.Parse(var__main_fg,cul))));
__main_fillobjgroupcombo();
__main_cmbobjgroup.SelectedIndex=0;
__main_cmblast.Height=23;
// These minimums let the controls hold the signed values that `__main_decde2numval` writes.
__main_numrotation.Minimum=-359;
__main_numdecdeg.Minimum=-89;
__main_numdecmin.Minimum=-59;
__main_numdecsec.Minimum=-59;
__main_numfov.Minimum=1;
__main_setloupe("2");
__main_labfov.Text=__main_labfov.Text + " [" + '°'.ToString(cul) + "]";
System.Windows.Forms.Cursor.Current=(("false".ToLower(cul))=="true")?System.Windows.Forms.Cursors.WaitCursor:System.Windows.Forms.Cursors.Default;
return "";
} catch (Exception e) {
ShowError(e,"__main_app_start");
return "";
}
}

/// <summary>
/// Works out rise, transit and set times into `var__main_lrt`, `var__main_ltt` and `var__main_lst`,
/// plus the matching angles `lra`, `lsa` and `lta`. The inputs are rb and de, read as angles in
/// radians, an offset rf and an altitude al; the method also reads the fields gb, gl, t, zt and sv.
/// </summary>
private string __main_riseset(string var__main_rb,string var__main_de,string var__main_rf,string var__main_al)

{
string var__main_ra="";
string var__main_rn="";
string var__main_rx="";
string var__main_ry="";
string var__main_fi="";
try{
var__main_fi=((Math.Sin((var__main_de==""?0:double.Parse(var__main_de,cul))) / Math.Cos((var__main_gb==""?0:double.Parse(var__main_gb,cul))))).ToString(cul);
// When |sin(de)/cos(gb)| is above 0.99, every result is set to "0", and `__main_imgbutthead_click`
// shows that as "no rise/set". Example: de = gb = 0.8 gives 0.717/0.697 ≈ 1.03, so the method
// returns early.
if(Math.Abs((var__main_fi==""?0:double.Parse(var__main_fi,cul)))>0.99){
var__main_lrt="0";var__main_lst="0";var__main_ltt="0";
var__main_lra="0";var__main_lsa="0";var__main_lta="0";
return "";
}//end if
// The correction angle grows with the square root of al, and it is divided by `var__main_rad` like
// the other degree inputs.
var__main_ra=(((var__main_rf==""?0:double.Parse(var__main_rf,cul)) + 0.585556 + 0.03534 * Math.Sqrt((var__main_al==""?0:double.Parse(var__main_al,cul)))) / (var__main_rad==""?0:double.Parse(var__main_rad,cul))).ToString(cul);
var__main_lra=((Math.Acos((var__main_fi==""?0:double.Parse(var__main_fi,cul))) * (var__main_rad==""?0:double.Parse(var__main_rad,cul)))).ToString(cul);
var__main_lsa=((360 - Math.Acos((var__main_fi==""?0:double.Parse(var__main_fi,cul))) * (var__main_rad==""?0:double.Parse(var__main_rad,cul)))).ToString(cul);
var__main_lta=__main_ang(((var__main_lra==""?0:double.Parse(var__main_lra,cul)) + ((var__main_lsa==""?0:double.Parse(var__main_lsa,cul)) - (var__main_lra==""?0:double.Parse(var__main_lra,cul))) / 2).ToString(cul));
var__main_rn=(((var__main_rb==""?0:double.Parse(var__main_rb,cul)) * (var__main_rad==""?0:double.Parse(var__main_rad,cul)) / 15)).ToString(cul);
var__main_rx=(-(var__main_gl==""?0:double.Parse(var__main_gl,cul)) * (var__main_rad==""?0:double.Parse(var__main_rad,cul)) / 15).ToString(cul);
// `var__main_ha` first holds a cosine value. The next line replaces it with its arccosine, turned
// into hours by the factor rad/15.
var__main_ha=(-Math.Tan((var__main_gb==""?0:double.Parse(var__main_gb,cul))) * Math.Tan((var__main_de==""?0:double.Parse(var__main_de,cul))) - Math.Sin((var__main_ra==""?0:double.Parse(var__main_ra,cul))) / (Math.Cos((var__main_de==""?0:double.Parse(var__main_de,cul))) * Math.Cos((var__main_gb==""?0:double.Parse(var__main_gb,cul))))).ToString(cul);
var__main_ha=((Math.Acos((var__main_ha==""?0:double.Parse(var__main_ha,cul))) * (var__main_rad==""?0:double.Parse(var__main_rad,cul)) / 15)).ToString(cul);
var__main_ry=__main_hrs(((6.697374558 + 2400.051336 * (var__main_t==""?0:double.Parse(var__main_t,cul)) + 0.000025862 * (var__main_t==""?0:double.Parse(var__main_t,cul)) * (var__main_t==""?0:double.Parse(var__main_t,cul)))).ToString(cul));
// Rise is 24 + rn − ha; set is rn + ha. Each is then shifted by the longitude term rx, reduced by
// ry, scaled, offset by zt and sv, and passed through `__main_hrs`.
var__main_lrt=((24 + (var__main_rn==""?0:double.Parse(var__main_rn,cul)) - (var__main_ha==""?0:double.Parse(var__main_ha,cul)))).ToString(cul);
var__main_lrt=(((var__main_lrt==""?0:double.Parse(var__main_lrt,cul))+(var__main_rx==""?0:double.Parse(var__main_rx,cul)))).ToString(cul);
var__main_lrt=(((var__main_lrt==""?0:double.Parse(var__main_lrt,cul))-(var__main_ry==""?0:double.Parse(var__main_ry,cul))) * 0.9972695663).ToString(cul);
var__main_lrt=__main_hrs(((var__main_lrt==""?0:double.Parse(var__main_lrt,cul)) + (var__main_zt==""?0:double.Parse(var__main_zt,cul)) + (var__main_sv==""?0:double.Parse(var__main_sv,cul))).ToString(cul));
var__main_lst=((var__main_rn==""?0:double.Parse(var__main_rn,cul)) + (var__main_ha==""?0:double.Parse(var__main_ha,cul))).ToString(cul);
var__main_lst=(((var__main_lst==""?0:double.Parse(var__main_lst,cul))+(var__main_rx==""?0:double.Parse(var__main_rx,cul)))).ToString(cul);
var__main_lst=(((var__main_lst==""?0:double.Parse(var__main_lst,cul))-(var__main_ry==""?0:double.Parse(var__main_ry,cul))) * 0.9972695663).ToString(cul);
var__main_lst=__main_hrs(((var__main_lst==""?0:double.Parse(var__main_lst,cul)) + (var__main_zt==""?0:double.Parse(var__main_zt,cul)) + (var__main_sv==""?0:double.Parse(var__main_sv,cul))).ToString(cul));
// If rise comes out later than set, the two times fall on either side of midnight, so transit is
// worked out from `lst − (24 − lrt)` instead of the plain midpoint.
if((var__main_lrt==""?0:double.Parse(var__main_lrt,cul))>(var__main_lst==""?0:double.Parse(var__main_lst,cul))){
var__main_ltt=__main_hrs(((((var__main_lst==""?0:double.Parse(var__main_lst,cul))-(24 - (var__main_lrt==""?0:double.Parse(var__main_lrt,cul)))) / 2).ToString(cul)));
}else{

var__main_ltt=__main_hrs(((var__main_lrt==""?0:double.Parse(var__main_lrt,cul)) + ((var__main_lst==""?0:double.Parse(var__main_lst,cul)) - (var__main_lrt==""?0:double.Parse(var__main_lrt,cul))) / 2).ToString(cul));
}//end if
return "";
} catch (Exception e) {
ShowError(e,"__main_riseset");
return "";
}
}

/// <summary>
/// Fills the info panel for the current image. It converts `var__main_num_ra` and
/// `var__main_num_de` using `var__main_rad`, then gathers horizontal, rise/set, ecliptic and
/// galactic values into two labels before showing `paninfo`.
/// </summary>
private string __main_imgbutthead_click()

{
string var__main_front="";
string var__main_num="";
string var__main_ndm="";
try{
var__main_raz=(((var__main_num_ra==""?0:double.Parse(var__main_num_ra,cul)) / (var__main_rad==""?0:double.Parse(var__main_rad,cul)))).ToString(cul);
var__main_dez=(((var__main_num_de==""?0:double.Parse(var__main_num_de,cul)) / (var__main_rad==""?0:double.Parse(var__main_rad,cul)))).ToString(cul);
__main_labinfo.Text=var__main_img_data;
__main_imginfopic.MyBitmap=this.Other.GetBitmapFromString(var__main_dssfile);
// The Julian-date call comes first; `__main_azimuth` then reads the shared fields `var__main_sl`
// and `var__main_gb`.
__main_juliandate((System.DateTime.Now.Ticks).ToString(cul));
__main_azimuth(var__main_raz,var__main_dez);
// "N1" lowercases to "n1", whose first letter is not 'd', so the double branch is taken and the
// value is shown with one decimal. For example, 123.456 shows as "123.5".
var__main_front="Azimuth: " + (((var__main_num="N1".ToLower(cul))[0]=='d'?((int)((var__main_az==""?0:double.Parse(var__main_az,cul)) * (var__main_rad==""?0:double.Parse(var__main_rad,cul)))):(var__main_az==""?0:double.Parse(var__main_az,cul)) * (var__main_rad==""?0:double.Parse(var__main_rad,cul))).ToString(var__main_num,cul)) + '°'.ToString(cul) + "\r\n";
var__main_front=var__main_front + "Altitude: " + (((var__main_ndm="N1".ToLower(cul))[0]=='d'?((int)((var__main_ho==""?0:double.Parse(var__main_ho,cul)) * (var__main_rad==""?0:double.Parse(var__main_rad,cul)))):(var__main_ho==""?0:double.Parse(var__main_ho,cul)) * (var__main_rad==""?0:double.Parse(var__main_rad,cul))).ToString(var__main_ndm,cul)) + '°'.ToString(cul) + "\r\n";
var__main_front=var__main_front + "PA: " + (Math.Round((double.Parse(__main_parallacticangle(var__main_raz,var__main_dez),cul)) * (var__main_rad==""?0:double.Parse(var__main_rad,cul)),1)).ToString(cul) + '°'.ToString(cul) + "\r\n";
// The hour angle is sl − raz passed through `__main_pai`, then divided by 15 and scaled by rad
// before being formatted as hours and minutes.
var__main_front=var__main_front + "HA: " + __main_hours2hhmm(((double.Parse(__main_pai(((var__main_sl==""?0:double.Parse(var__main_sl,cul))-(var__main_raz==""?0:double.Parse(var__main_raz,cul))).ToString(cul)),cul) / 15) * (var__main_rad==""?0:double.Parse(var__main_rad,cul))).ToString(cul)) + "\r\n\r\n";
__main_riseset(var__main_raz,var__main_dez,"0",var__main_geo_alt);
// Matches the "0" that `__main_riseset` writes when the object has no rise or set.
if(LCompareEqual(var__main_lrt,"0")){
var__main_front=var__main_front + "no rise/set";
}else{

var__main_front=var__main_front + "Rise: " + __main_hours2hhmm(var__main_lrt) + "\r\n";
var__main_front=var__main_front + "Transit: " + __main_hours2hhmm(var__main_ltt) + "\r\n";
var__main_front=var__main_front + "Set: " + __main_hours2hhmm(var__main_lst) + "\r\n";
}//end if
__main_labpos.Text=var__main_front;
__main_equator2ecliptic(var__main_raz,var__main_dez);
var__main_front="Ecliptical:\r\n" + "  Long: " + (Math.Round((var__main_e_lon==""?0:double.Parse(var__main_e_lon,cul)) * (var__main_rad==""?0:double.Parse(var__main_rad,cul)),2)).ToString(cul) + '°'.ToString(cul) + "\r\n" + "  Lat: " + (Math.Round((var__main_e_lat==""?0:double.Parse(var__main_e_lat,cul)) * (var__main_rad==""?0:double.Parse(var__main_rad,cul)),2)).ToString(cul) + '°'.ToString(cul) + "\r\n";
// The galactic conversion is given a fixed date string. Its result comes back through
// `var__main_g_lon` and `var__main_g_lat`.
__main_galactic(var__main_raz,var__main_dez,"2451545");
var__main_front=var__main_front + "Galactic:\r\n" + "  Long: " + (Math.Round((var__main_g_lon==""?0:double.Parse(var__main_g_lon,cul)) * (var__main_rad==""?0:double.Parse(var__main_rad,cul)),2)).ToString(cul) + '°'.ToString(cul) + "\r\n" + "  Lat: " + (Math.Round((var__main_g_lat==""?0:double.Parse(var__main_g_lat,cul)) * (var__main_rad==""?0:double.Parse(var__main_rad,cul)),2)).ToString(cul) + '°'.ToString(cul) + "\r\n";
// The ecliptic and galactic text is appended to the image data text set at the start of this
// method.
__main_labinfo.Text=__main_labinfo.Text + var__main_front;
__main_paninfo.Visible=(("true".ToLower(cul))=="true");
return "";
} catch (Exception e) {
ShowError(e,"__main_imgbutthead_click");
return "";
}
}



}}
