/*
 * Main-form event handlers and helpers that share the class's var__main_ fields and the htControls
 * and htStreams tables. The download routine fetches a page for a URL and extracts coordinates and
 * an image path from its text. It then streams that image into a local file and writes a two-line
 * .idx file beside it. The listing and offline menu handlers work on .jpg/.idx pairs in the dss
 * folder. Other handlers rotate, invert or rescale the shown image, fill and load the object
 * table, store registry values and double control geometry.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Dbasic;
using Dbasic.EnhancedControls;
using System.Data;
using System.Collections.Generic;


namespace Dbasic
{
    public partial class b4p
    {
        /// <summary>
        /// Two-pass error handling: the first call runs the download, and a failure after
        /// _errorClause is set re-enters this method with err__main_downloadfile set to 1 so the
        /// cleanup branch runs instead. Returns "" in every path; its outcome is var__main_geterr,
        /// set to "false" on success and "true" after a caught download failure.
        /// </summary>
        string __main_downloadfile(string var__main_localfile, string var__main_url)
        {
            // These three locals are saved into localVars when an error occurs, so the re-entered
            // call can see their values as they were at the failure.
            string format =""; string text =""; string count =""; int _errorClause = 0;
            try {
                if (err__main_downloadfile > 0) {
                    // Restores the locals in reverse order of how they were packed at the catch
                    // (format, text, count).
                    count = localVars[2]; text = localVars[1]; format = localVars[0];
                }
                if (err__main_downloadfile == 1) {
                    // Clears the flag first so that a failure inside this cleanup branch is not
                    // sent back here. _errorClause is still 0 at that point, so such a failure
                    // reaches ShowError.
                    err__main_downloadfile = 0;
                    // bool.Parse("false") selects Cursors.Default, which undoes the wait cursor
                    // set before the download.
                    Cursor.Current  =  (bool.Parse("false" .ToLower(cul)) ? Cursors.WaitCursor : Cursors.Default) ;
                    var__main_geterr  =  "true" ;
                    // If the image file stream was still open when the failure happened, it is
                    // closed and unregistered, and the partly written local file is deleted.
                    if (htStreams.Contains("_main_c1")) {
                        ((IStream)htStreams["_main_c1"]).Close();
                        htStreams.Remove("_main_c1");
                        System.IO.File.Delete(System.IO.Path.Combine(b4pdir, var__main_localfile));
                    }
                    if (__main_response.Value != null) {
                        __main_response.Close() ;
                    }
                    MessageBox.Show("Connection error or device is offline. No image downloaded.", " Chosa DSS Access", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    return "";
                }
                // bool.Parse("true") selects the wait cursor for the duration of the two requests.
                Cursor.Current  =  (bool.Parse("true" .ToLower(cul)) ? Cursors.WaitCursor : Cursors.Default) ;
                // From here on, any exception is sent to the cleanup branch rather than straight
                // to ShowError.
                _errorClause  =  1 ;
                // Each object is removed from htControls and added back under the same name, so
                // the table always holds the current instance. It is also entered once in
                // CEnhancedObject.htShemotAzamim.
                htControls.Remove("__main_response");
                __main_response  =  new HTTP.WebResponse() ;
                htControls.Add("__main_response",__main_response);
                if (!(CEnhancedObject.htShemotAzamim.Contains( __main_response))) {
                    CEnhancedObject.htShemotAzamim.Add( __main_response, "__main_response");
                }
                htControls.Remove("__main_request");
                __main_request  =  new HTTP.WebRequest(var__main_url) ;
                htControls.Add("__main_request",__main_request);
                if (!(CEnhancedObject.htShemotAzamim.Contains( __main_request))) {
                    CEnhancedObject.htShemotAzamim.Add( __main_request, "__main_request");
                }
                // Each request's TimeOut is set to 240000 before GetResponse is called.
                __main_request.TimeOut  =  240000 ;
                __main_response.Value  = 
  __main_request.GetResponse() ;
                // The first response is read whole as text and closed, because only the values
                // parsed from it are needed.
                text  =  __main_response.GetString() ;
                __main_response.Close() ;
                // __main_extractdata is called with the text, a start marker and the closing quote
                // as end marker, and its result is kept. The first two calls store the values
                // found after the _crval1 and _crval2 markers as num_ra and num_de.
                var__main_num_ra  =  __main_extractdata(text, "x['_crval1']='" , "'" ) ;
                var__main_num_de  =  __main_extractdata(text, "x['_crval2']='" , "'" ) ;
                // The marker ends with "..", so what follows those two dots is a path that gets
                // appended to the fixed host prefix to form the image URL.
                var__main_dss_img  =  "http://skyview.gsfc.nasa.gov" + __main_extractdata(text, "x['_output_ql']='.." , "'" ) ;
                htControls.Remove("__main_response");
                __main_response  =  new HTTP.WebResponse() ;
                htControls.Add("__main_response",__main_response);
                if (!(CEnhancedObject.htShemotAzamim.Contains( __main_response))) {
                    CEnhancedObject.htShemotAzamim.Add( __main_response, "__main_response");
                }
                htControls.Remove("__main_request");
                __main_request  =  new HTTP.WebRequest(var__main_dss_img) ;
                htControls.Add("__main_request",__main_request);
                if (!(CEnhancedObject.htShemotAzamim.Contains( __main_request))) {
                    CEnhancedObject.htShemotAzamim.Add( __main_request, "__main_request");
                }
                __main_request.TimeOut  =  240000 ;
                __main_response.Value  =  __main_request.GetResponse() ;
                htControls.Remove("__main_reader");
                // The second response is read as a stream in binary form, and a writer over the
                // new local file opened in Create mode receives the copy.
                __main_reader  =  new BinaryFile.BinaryFile(__main_response.GetStream(), bool.Parse("True" .ToLower(cul))) ;
                htControls.Add("__main_reader",__main_reader);
                if (!(CEnhancedObject.htShemotAzamim.Contains( __main_reader))) {
                    CEnhancedObject.htShemotAzamim.Add( __main_reader, "__main_reader");
                }
                htStreams.Add("_main_c1",new CStreamRandom(System.IO.Path.Combine(b4pdir, var__main_localfile), System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite));
                htControls.Remove("__main_writer");
                __main_writer  =  new BinaryFile.BinaryFile(((System.IO.Stream)htStreams["_main_c1"]), bool.Parse("False" .ToLower(cul))) ;
                htControls.Add("__main_writer",__main_writer);
                if (!(CEnhancedObject.htShemotAzamim.Contains( __main_writer))) {
                    CEnhancedObject.htShemotAzamim.Add( __main_writer, "__main_writer");
                }
                var__main_buffer  = 
 new byte[ 4096 ] ;
                // count holds the number of bytes read, as a string, and the loop ends once it
                // parses to 0. For a 10000-byte image the reads give 4096, 4096, 1808 and then 0,
                // and each chunk is written with exactly that length.
                count  = ((__main_reader.ReadBytes(var__main_buffer, 4096))).ToString(cul) ;
                while((count== "" ? 0:double.Parse(count, cul)) > 0) {
                    __main_writer.WriteBytes(var__main_buffer, 0, (int)(count== "" ? 0:double.Parse(count, cul)));
                    count  =  (__main_reader.ReadBytes( var__main_buffer, 4096)).ToString(cul) ;
                }
                // The image stream has to be closed before FileInfo reads its length below, and
                // before the key "_main_c1" is used again for the .idx writer.
                if (htStreams.Contains("_main_c1")) {
                    ((IStream)htStreams["_main_c1"]).Close();
                    htStreams.Remove("_main_c1");
                    GC.Collect();
                }
                __main_response.Close() ;
                // "N2" lowercased is "n2", so format[0] is 'n' and the else branch runs. It gives
                // the size in kilobytes with two decimals, so 123456 bytes becomes 123.456, which
                // prints as "123.46".
                format  =  "N2".ToLower(cul);
                if(format[0]== 'd') { 
                    text  =  ((int)(new System.IO.FileInfo(System.IO.Path.Combine(b4pdir, var__main_localfile)).Length / 1000.0)).ToString(format, cul);
                } else {
                    text  =  (new System.IO.FileInfo(System.IO.Path.Combine(b4pdir, var__main_localfile)).Length / 1000.0).ToString(format, cul);
                };
                // The metadata file takes the image's name with ".jpg" replaced by ".idx", so it
                // sits beside the image.
                var__main_localfile  =  var__main_localfile.Replace(".jpg", ".idx") ;
                // Commas in the position are replaced with " | " so they don't add extra fields to
                // the comma-separated line below.
                var__main_position  =  var__main_position.Replace(",", " | ") ;
                // The first line written holds size, position, RA, Dec, size, scaling, the
                // selected colour table, rotation and the invert flag, separated by commas. The
                // second line holds var__main_dssurl.
                htStreams.Add("_main_c1",new CStreamWriter(System.IO.Path.Combine(b4pdir, var__main_localfile), bool.Parse("False" .ToLower(cul)), System.Text.Encoding.UTF8));
                ((System.IO.StreamWriter)htStreams["_main_c1"]).WriteLine(text + "," + var__main_position + "," + var__main_num_ra + "," + var__main_num_de + "," + var__main_size + "," + var__main_scaling + "," + __main_cmblut.Items[(int)__main_cmblut.SelectedIndex].ToString() + "," + var__main_rot + "," + __main_chkinvert.Checked.ToString(cul).ToLower(cul)) ;
                ((System.IO.StreamWriter)htStreams["_main_c1"]).WriteLine(var__main_dssurl)  ;
                if (htStreams.Contains("_main_c1")) {
                    ((IStream)htStreams["_main_c1"]).Close();
                    htStreams.Remove("_main_c1");
                    GC.Collect();
                }
                Cursor.Current  =  (bool.Parse("false" .ToLower(cul)) ? Cursors.WaitCursor : Cursors.Default) ;
                // A "false" value here marks a successful download for the caller.
                var__main_geterr  =  "false" ;
                return "";
            } catch (Exception e) {
                // Only failures after the requests began are retried into cleanup. Earlier ones,
                // and any failure inside the cleanup branch, go to ShowError.
                if (_errorClause > 0) {
                    lastError = e;
                    err__main_downloadfile = _errorClause;
                    localVars = new string[] {format, text, count};
                    return __main_downloadfile(var__main_localfile, var__main_url);
                }
                ShowError(e, "__main_downloadfile");
                return "";
            }
        }
        /// <summary>
        /// Moves the first character of the banner to the end on each tick, so "ABC" becomes "BCA"
        /// and the text appears to scroll.
        /// </summary>
        string __main_timerbanner_tick()
        {
            try {
                var__main_banner  = 
  Other.SubString(var__main_banner, 1, (var__main_banner.Length-1)) + Other.SubString(var__main_banner, 0, 1);
                __main_labban.Text  =  var__main_banner ;
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_timerbanner_tick");
            }
            return "";
        }
        /// <summary>
        /// Inverts the original image, redraws it into the box from (x1,y1) to (x2,y2), and
        /// replaces the palette image with an inverted copy of itself.
        /// </summary>
        string __main_imgbuttneg_click()
        {
            try {
                dzImage.ImageClass.InvertImage(__main_imgorig.MyBitmap);
                __main_frmimage.drawImage(__main_frmimage.graphics, Other.GetBitmapFromString(new Bitmap(__main_imgorig.MyBitmap)), (int)(var__main_x1== "" ? 0:double.Parse(var__main_x1, cul)), (int)(var__main_y1== "" ? 0:double.Parse(var__main_y1, cul)), (int)(var__main_x2== "" ? 0:double.Parse(var__main_x2, cul)), (int)(var__main_y2== "" ? 0:double.Parse(var__main_y2, cul)));
                __main_imgpal.MyBitmap  =  Other.GetBitmapFromString(dzImage.ImageClass.InvertImage(__main_imgpal.MyBitmap)) ;
                // Calls the mouse-move handler with x fixed at 120 and y at 120 plus y1; a y1 of
                // "40" passes "160".
                __main_frmimage_mousemove("120", (120 + (var__main_y1== "" ? 0:double.Parse(var__main_y1, cul))).ToString(cul));
            } catch(Exception e) {
                ShowError(e, "__main_imgbuttneg_click");
            }
            return "";
        }
        string __main_mnuminimize_click()
        {
            try {
                __main_hard.ShowTodayScreen() ;
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_mnuminimize_click");
            }
            return "";
        }
        /// <summary>
        /// Rebuilds the file list from the *.jpg files in the dss folder under b4pdir, sorted with
        /// Other.GetComparar(1), and shows names only without their paths.
        /// </summary>
        string __main_listimages()
        {
            string index =""; double limit =0; double counter =0;
            try {
                __main_alfiles.Clear();
                __main_lstfiles.Items.Clear();
                Other.FileSearch("__main_alfiles", (b4pdir + "\\dss"), "*.jpg");
                __main_alfiles.Sort(Other.GetComparar(1));
                index  =  "0" ;
                // With no files, limit is -1, so the loop doesn't run and no item is selected.
                limit  =  (__main_alfiles.Count-1) ;
                counter  =  double.Parse(index, cul) ;
                while(counter <= limit) {
                    __main_lstfiles.Items.Add(System.IO.Path.GetFileName(__main_alfiles[(int)(index== "" ? 0:double.Parse(index, cul))].ToString()));
                    counter  = 
  (counter + 1) ;
                    index  =  counter.ToString(cul) ;
                }
                // Selecting the first item gives the offline menu actions an image to work on.
                if (__main_lstfiles.Items.Count > 0) {
                    __main_lstfiles.SelectedIndex  =  0 ;
                }
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_listimages");
                return "";
            }
            return "";
        }
        /// <summary>
        /// Writes the program's exe path as the value "Path" under var__main_regkey in the
        /// current-user hive, after creating that key.
        /// </summary>
        string __main_registerpath()
        {
            try {
                __main_reg.RootKey(Registry.Registry.rtCurrentUser);
                __main_reg.CreateSubKey("", var__main_regkey);
                __main_reg.SetStringValue(var__main_regkey, "Path", (b4pdir + "\\chosa.exe"));
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_registerpath");
            }
            return "";
        }
        /// <summary>
        /// Combo item i and var__main_objfile[i] are filled as pairs, so the eight labels and CSV
        /// paths must stay in the same order. The selection handler uses the combo index to pick
        /// the file.
        /// </summary>
        string __main_fillobjgroupcombo()
        {
            try {
                __main_cmbobjgroup.Items.Clear();
                __main_cmbobjgroup.Items.Add("Named Stars");
                var__main_objfile[0]  =  "objects/namedstars.csv" ;
                __main_cmbobjgroup.Items.Add("Unnamed Stars");
                var__main_objfile[1]  =  "objects/unnamedstars.csv" ;
                __main_cmbobjgroup.Items.Add("Binary Stars");
                var__main_objfile[2]  =  "objects/binaries.csv" ;
                __main_cmbobjgroup.Items.Add("Variable Stars");
                var__main_objfile[3]  =  "objects/variables.csv" ;
                __main_cmbobjgroup.Items.Add("Exoplanets");
                var__main_objfile[4]  =  "objects/exoplanets.csv" ;
                __main_cmbobjgroup.Items.Add("Messier Objects");
                var__main_objfile[5]  =  "objects/messier.csv" ;
                __main_cmbobjgroup.Items.Add("NGC Objects");
                var__main_objfile[6]  =  "objects/ngc.csv" ;
                __main_cmbobjgroup.Items.Add("IC Objects");
                var__main_objfile[7]  =  "objects/ic.csv" ;
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_fillobjgroupcombo");
            }
            return "";
        }
        /// <summary>
        /// The registration timer is stopped while the prompt is open.
        /// </summary>
        string __main_mnuregister_click()
        {
            string _local0 ="";
            try {
                __main_timerreg.Enabled  =  bool.Parse("false" .ToLower(cul)) ;
                _local0  =  __main_input.Show("Please enter your registration key\r\nand press the [OK] button.", "Registration", "", -1, -1) ;
                string _flow11 = _local0;
                if (_flow11 == var__main_honyaku) {
                    __main_reg.RootKey(Registry.Registry.rtCurrentUser);
                    __main_reg.SetStringValue(var__main_regkey, "Owner", var__main_honyaku);
                    MessageBox.Show("The software is now registered. Thank you!", " Confirmation", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    __main_mnuregister.Enabled  =  bool.Parse("false" .ToLower(cul)) ;
                    return "";
                } else if (_flow11 != "") {
                    MessageBox.Show("Wrong registration key!", " Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                __main_timerreg.Enabled  =  bool.Parse("true" .ToLower(cul)) ;
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_mnuregister_click");
            }
            return "";
        }
        /// <summary>
        /// Item 0 deletes the selected image together with its .idx file, item 1 opens the offline
        /// viewer, and item 2 shows the data stored in the .idx file.
        /// </summary>
        string __main_offline_click()
        {
            try {
                // With no selection, SelectedIndex is -1, which becomes "-1" and matches none of
                // the branches.
                string item = (__main_offline.SelectedIndex).ToString(cul);
                if (item == "0") {
                    if(__main_lstfiles.SelectedIndex < 0) { return "";};
                    if(MessageBox.Show("Sure to delete this image?", " Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No) { return "";};
                    // When b4pdir is a rooted path, Path.Combine returns only the second argument,
                    // which already holds the full dss path.
                    System.IO.File.Delete(System.IO.Path.Combine(b4pdir, (b4pdir + "\\dss\\" + __main_lstfiles.Items[__main_lstfiles.SelectedIndex].ToString())));
                    System.IO.File.Delete(System.IO.Path.Combine(b4pdir, (b4pdir + "\\dss\\" + __main_lstfiles.Items[__main_lstfiles.SelectedIndex].ToString()).Replace(".jpg", ".idx")));
                    __main_listimages();
                } else if (item== "1") {
                    __main_imgbuttofflineview_click();
                } else if (item== "2") {
                    if(__main_lstfiles.SelectedIndex < 0) { return "";};
                    __main_getimagedata((b4pdir + "\\dss\\" + __main_lstfiles.Items[__main_lstfiles.SelectedIndex].ToString()).Replace(".jpg", ".idx"));
                    MessageBox.Show(var__main_img_data, " DSS Image", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_offline_click");
            }
            return "";
        }
        string __main_numfov_valuechanged()
        {
            try {
                // Sets var__main_scope to "true" whenever the field-of-view value changes.
                var__main_scope  =  "true" ;
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_numfov_valuechanged");
            }
            return "";
        }
        string __main_txtposition_gotfocus()
        {
            try {
                // Turns on __main_hard.SIPEnabled when the position box gets focus.
                __main_hard.SIPEnabled  =  bool.Parse("True" .ToLower(cul)) ;
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_txtposition_gotfocus");
            }
            return "";
        }
        /// <summary>
        /// Copies the settings fields into the shared variables when the settings form closes. The
        /// selected city is stored as its table row number, as a string.
        /// </summary>
        string __main_frmsetting_close()
        {
            try {
                var__main_geo_lon  =  __main_txtlong.Text ;
                var__main_geo_lat  =  __main_txtlat.Text ;
                var__main_geo_alt  =  __main_txtalt.Text ;
                var__main_zt  =  __main_txtzt.Text ;
                var__main_lastcity  =  (__main_tblcity.CurrentCell.RowNumber).ToString(cul) ;
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_frmsetting_close");
            }
            return "";
        }
        string __main_mnuexit_click()
        {
            try {
                __main_frmmain.close() ;
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_mnuexit_click");
            }
            return "";
        }
        string __main_imgbuttrot_click()
        {
            try {
                // Steps the rotation through 0, 90, 180 and 270. For 270 the sum is 360, which %
                // 360 turns into 0; an empty value counts as 0 and becomes 90.
                var__main_rotdeg  = 
  ((((var__main_rotdeg== "" ? 0:double.Parse(var__main_rotdeg, cul)) + 90) % 360)).ToString(cul);
                __main_imgbuttrot.Text  =  var__main_rotdeg + "°" ;
                // The bitmap is turned 90 degrees each click, in step with var__main_rotdeg.
                __main_imgorig.MyBitmap = Other.GetBitmapFromString( __main_dr.RotateImage(__main_imgorig.MyBitmap, 90));
                __main_frmimage.drawImage(__main_frmimage.graphics, Other.GetBitmapFromString(new Bitmap(__main_imgorig.MyBitmap)), (int)(var__main_x1== "" ? 0:double.Parse(var__main_x1, cul)), (int)(var__main_y1== "" ? 0:double.Parse(var__main_y1, cul)), (int)(var__main_x2== "" ? 0:double.Parse(var__main_x2, cul)), (int)(var__main_y2== "" ? 0:double.Parse(var__main_y2, cul)));
                // After rotating, the zoom returns to the minimum, and the header shows the
                // upper-cased second file-data field with that percent.
                var__main_zoom  =  var__main_minzoom ;
                __main_imgbutthead.Text  =  (var__main_filedata[1] ?? "").ToUpper(cul) + " (" + var__main_zoom + "%)" ;
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_imgbuttrot_click");
            }
            return "";
        }
        /// <summary>
        /// Doubles the position and size of each control of the listed types on the main form, so
        /// Left 10 and Width 100 become 20 and 200. Controls of any other type are left as they
        /// are.
        /// </summary>
        string __main_changetovga()
        {
            string name =""; string index =""; double limit =0; double counter =0;
            try {
                var__main_controls  =  this.Other.GetControls("main", "")  ;
                index = "0";
                limit  =  var__main_controls.GetLength(0)-1 ;
                counter  =  double.Parse(index, cul) ;
                while(counter <= limit) {
                    name  =  var__main_controls[(int)(index== "" ? 0:double.Parse(index, cul))] ?? "" ;
                    string type = this.Other.ControlType("main", name);
                    if (type == "ListBox" || type == "NumUpDown" || type == "Button" || type == "TextBox" || type == "Label" || type == "ComboBox" || type == "Panel" || type == "RadioBtn" || type == "Table" || type == "ImageButton" || type == "CheckBox" || type == "Image") {
                        Control control = (Control)htControls["_" + Dbasic.Other.FixRuntimeControlName(name, "main").ToLower(cul)];
                        control.Left  =  2*control.Left ;
                        control.Top  =  2*control.Top ;
                        control.Height  =  2*control.Height ;
                        control.Width  =  2*control.Width ;
                    }
                    counter  = 
 (counter + 1) ;
                    index  =  counter.ToString(cul) ;
                }
                // Drawing coordinates, pan limits and zoom are doubled to match; a second call
                // would double them all again.
                var__main_fg  =  "2" ;
                var__main_x1  =  ((var__main_x1== "" ? 0:double.Parse(var__main_x1, cul)) * 2).ToString(cul) ;
                var__main_y1  =  ((var__main_y1== "" ? 0:double.Parse(var__main_y1, cul)) * 2).ToString(cul) ;
                var__main_xc  =  ((var__main_xc== "" ? 0:double.Parse(var__main_xc, cul)) * 2).ToString(cul) ;
                var__main_yc  =  ((var__main_yc== "" ? 0:double.Parse(var__main_yc, cul)) * 2).ToString(cul) ;
                var__main_x2  =  ((var__main_x2== "" ? 0:double.Parse(var__main_x2, cul)) * 2).ToString(cul) ;
                var__main_y2  =  ((var__main_y2== "" ? 0:double.Parse(var__main_y2, cul)) * 2).ToString(cul) ;
                var__main_pantop  =  ((var__main_pantop== "" ? 0:double.Parse(var__main_pantop, cul)) * 2).ToString(cul) ;
                var__main_pandown  =  ((var__main_pandown== "" ? 0:double.Parse(var__main_pandown, cul)) * 2).ToString(cul) ;
                var__main_zoom  =  ((var__main_zoom== "" ? 0:double.Parse(var__main_zoom, cul)) * 2).ToString(cul) ;
                var__main_minzoom  =  ((var__main_minzoom== "" ? 0:double.Parse(var__main_minzoom, cul)) * 2).ToString(cul) ;
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_changetovga");
            }
            return "";
        }
        /// <summary>
        /// Clears the object table and loads the CSV for the chosen group; an empty index counts as
        /// 0. Columns 0 and 1 and every column from 3 on get width -2, while column 2 is set to the
        /// table width minus 20.
        /// </summary>
        string __main_cmbobjgroup_selectionchanged(string var__main_index, string var__main_value)
        {
            string column =""; double limit =0; double counter =0;
            try {
                __main_tblobj.dataTable.Clear() ;
                __main_tblobj.dataTable.AcceptChanges() ;
                __main_tblobj.LoadCSV( var__main_objfile[(int)(var__main_index== "" ? 0:double.Parse(var__main_index, cul))] ?? "", ',', bool.Parse("true" .ToLower(cul)), bool.Parse("true" .ToLower(cul)))  ;
                // The first three column styles are indexed directly, so the loaded file needs at
                // least three columns. The loop from column 3 runs only when there are more.
                __main_tblobj.TableStyles[0].GridColumnStyles[__main_tblobj.TableStyles[0].GridColumnStyles[0].MappingName].Width  =  -2 ;
                __main_tblobj.TableStyles[0].GridColumnStyles[__main_tblobj.TableStyles[0].GridColumnStyles[1].MappingName].Width  =  -2 ;
                __main_tblobj.TableStyles[0].GridColumnStyles[__main_tblobj.TableStyles[0].GridColumnStyles[2].MappingName].Width  = 
 (int)(__main_tblobj.Width-20);
                column  =  "3" ;
                limit  =  __main_tblobj.dataTable.Columns.Count-1 ;
                counter  =  double.Parse(column, cul) ;
                while(counter <= limit) {
                    __main_tblobj.TableStyles[0].GridColumnStyles[__main_tblobj.TableStyles[0].GridColumnStyles[(int)(column== "" ? 0:double.Parse(column, cul))].MappingName].Width  =  -2 ;
                    counter  =  (counter + 1) ;
                    column  =  counter.ToString(cul) ;
                }
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_cmbobjgroup_selectionchanged");
            }
            return "";
        }
        /// <summary>
        /// Keeps the three loupe menu items mutually exclusive by checking the 4 item and
        /// unchecking 8 and 2, then applies a loupe factor of "4".
        /// </summary>
        string __main_mnulupe4_click()
        {
            try {
                __main_mnulupe4.Checked  =  bool.Parse("true" .ToLower(cul)) ;
                __main_mnulupe8.Checked  =  bool.Parse("false" .ToLower(cul)) ;
                __main_mnulupe2.Checked  =  bool.Parse("false" .ToLower(cul)) ;
                __main_setloupe("4")  ;
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_mnulupe4_click");
            }
            return "";
        }
    };
}
