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
        string __main_downloadfile(string var__main_localfile, string var__main_url)
        {
            string _local0 =""; string _local1 =""; string _local2 =""; int _errorClause = 0;
            string functionReturnValue = "";
            try {
                if (err__main_downloadfile > 0) {
                    _local2 = localVars[2]; _local1 = localVars[1]; _local0 = localVars[0];
                }
                if (err__main_downloadfile == 1) {
                    err__main_downloadfile = 0;
                    Cursor.Current  =  (bool.Parse("false" .ToLower(cul)) ? Cursors.WaitCursor : Cursors.Default) ;
                    var__main_geterr  =  "true" ;
                    if (htStreams.Contains(((object)"_main_c1"))) {
                        ((IStream)htStreams[((object)"_main_c1")]).Close();
                        htStreams.Remove(((object)"_main_c1"));
                        System.IO.File.Delete(System.IO.Path.Combine(b4pdir, var__main_localfile));
                    }
                    if (__main_response.Value != null) {
                        __main_response.Close() ;
                    }
                    MessageBox.Show("Connection error or device is offline. No image downloaded.", " Chosa DSS Access", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    return "";
                }
                Cursor.Current  =  (bool.Parse("true" .ToLower(cul)) ? Cursors.WaitCursor : Cursors.Default) ;
                _errorClause  =  1 ;
                htControls.Remove(((object)"__main_response"));
                __main_response  =  new HTTP.WebResponse() ;
                htControls.Add(((object)"__main_response"),((object)  __main_response));
                if (!(CEnhancedObject.htShemotAzamim.Contains( __main_response))) {
                    CEnhancedObject.htShemotAzamim.Add( __main_response, "__main_response");
                }
                htControls.Remove(((object)"__main_request"));
                __main_request  =  new HTTP.WebRequest(var__main_url) ;
                htControls.Add(((object)"__main_request"),((object)  __main_request));
                if (!(CEnhancedObject.htShemotAzamim.Contains( __main_request))) {
                    CEnhancedObject.htShemotAzamim.Add( __main_request, "__main_request");
                }
                __main_request.TimeOut  =  240000 ;
                __main_response.Value  = 
  __main_request.GetResponse() ;
                _local1  =  __main_response.GetString() ;
                __main_response.Close() ;
                var__main_num_ra  =  __main_extractdata(_local1, "x['_crval1']='" , "'" ) ;
                var__main_num_de  =  __main_extractdata(_local1, "x['_crval2']='" , "'" ) ;
                var__main_dss_img  =  "http://skyview.gsfc.nasa.gov" + __main_extractdata(_local1, "x['_output_ql']='.." , "'" ) ;
                htControls.Remove(((object)"__main_response"));
                __main_response  =  new HTTP.WebResponse() ;
                htControls.Add(((object)"__main_response"),((object)  __main_response));
                if (!(CEnhancedObject.htShemotAzamim.Contains( __main_response))) {
                    CEnhancedObject.htShemotAzamim.Add( __main_response, "__main_response");
                }
                htControls.Remove(((object)"__main_request"));
                __main_request  =  new HTTP.WebRequest(var__main_dss_img) ;
                htControls.Add(((object)"__main_request"),((object)  __main_request));
                if (!(CEnhancedObject.htShemotAzamim.Contains( __main_request))) {
                    CEnhancedObject.htShemotAzamim.Add( __main_request, "__main_request");
                }
                __main_request.TimeOut  =  240000 ;
                __main_response.Value  =  __main_request.GetResponse() ;
                htControls.Remove(((object)"__main_reader"));
                __main_reader  =  new BinaryFile.BinaryFile(__main_response.GetStream(), bool.Parse("True" .ToLower(cul))) ;
                htControls.Add(((object)"__main_reader"),((object)  __main_reader));
                if (!(CEnhancedObject.htShemotAzamim.Contains( __main_reader))) {
                    CEnhancedObject.htShemotAzamim.Add( __main_reader, "__main_reader");
                }
                htStreams.Add(((object)"_main_c1"),((object)  new CStreamRandom(System.IO.Path.Combine(b4pdir, var__main_localfile), System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite)));
                htControls.Remove(((object)"__main_writer"));
                __main_writer  =  new BinaryFile.BinaryFile(((System.IO.Stream)htStreams[((object)"_main_c1")]), bool.Parse("False" .ToLower(cul))) ;
                htControls.Add(((object)"__main_writer"),((object)  __main_writer));
                if (!(CEnhancedObject.htShemotAzamim.Contains( __main_writer))) {
                    CEnhancedObject.htShemotAzamim.Add( __main_writer, "__main_writer");
                }
                var__main_buffer  = 
 new byte[ 4096 ] ;
                // source (test1):152049:Read(var__main_buffer, 4096)
                _local2  = ((__main_reader.ReadBytes(((byte[])var__main_buffer), 4096))).ToString(cul) ;
                while((_local2== "" ? 0:double.Parse(_local2, cul)) > 0) {
                    __main_writer.WriteBytes(((byte[])var__main_buffer), 0, (int)(_local2== "" ? 0:double.Parse(_local2, cul)));
                    // source (test1):152129:Read(var__main_buffer, 4096)
                    _local2  =  (__main_reader.ReadBytes( ((byte[])var__main_buffer), 4096)).ToString(cul) ;
                }
                if (htStreams.Contains(((object)"_main_c1"))) {
                    ((IStream)htStreams[((object)"_main_c1")]).Close();
                    htStreams.Remove(((object)"_main_c1"));
                    GC.Collect();
                }
                __main_response.Close() ;
                _local0  =  "N2".ToLower(cul);
                if(_local0[0]== 'd') { 
                    _local1  =  ((int)(new System.IO.FileInfo(System.IO.Path.Combine(b4pdir, var__main_localfile)).Length / (double)1000)).ToString(_local0, cul);
                } else {
                    _local1  =  (new System.IO.FileInfo(System.IO.Path.Combine(b4pdir, var__main_localfile)).Length / (double)1000).ToString(_local0, cul);
                };
                var__main_localfile  =  var__main_localfile.Replace(".jpg", ".idx") ;
                var__main_position  =  var__main_position.Replace(",", " | ") ;
                htStreams.Add(((object)"_main_c1"),((object)  new CStreamWriter(System.IO.Path.Combine(b4pdir, var__main_localfile), bool.Parse("False" .ToLower(cul)), System.Text.Encoding.UTF8)));
                ((System.IO.StreamWriter)htStreams[((object)"_main_c1")]).WriteLine(_local1 + "," + var__main_position + "," + var__main_num_ra + "," + var__main_num_de + "," + var__main_size + "," + var__main_scaling + "," + __main_cmblut.Items[(int)__main_cmblut.SelectedIndex].ToString() + "," + var__main_rot + "," + __main_chkinvert.Checked.ToString(cul).ToLower(cul)) ;
                ((System.IO.StreamWriter)htStreams[((object)"_main_c1")]).WriteLine(var__main_dssurl)  ;
                if (htStreams.Contains(((object)"_main_c1"))) {
                    ((IStream)htStreams[((object)"_main_c1")]).Close();
                    htStreams.Remove(((object)"_main_c1"));
                    GC.Collect();
                }
                Cursor.Current  =  (bool.Parse("false" .ToLower(cul)) ? Cursors.WaitCursor : Cursors.Default) ;
                var__main_geterr  =  "false" ;
                functionReturnValue = "";
            } catch (Exception _catchVar0) {
                if (_errorClause > 0) {
                    lastError = _catchVar0;
                    err__main_downloadfile = _errorClause;
                    localVars = new string[] {_local0, _local1, _local2};
                    return __main_downloadfile(var__main_localfile, var__main_url);
                }
                ShowError(_catchVar0, "__main_downloadfile");
                functionReturnValue = "";
            }
            return functionReturnValue;
        }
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
        string __main_imgbuttneg_click()
        {
            string ifErrorReturn = "";
            try {
                dzImage.ImageClass.InvertImage(__main_imgorig.MyBitmap);
                __main_frmimage.drawImage(__main_frmimage.graphics, Other.GetBitmapFromString(new Bitmap(__main_imgorig.MyBitmap)), (int)(var__main_x1== "" ? 0:double.Parse(var__main_x1, cul)), (int)(var__main_y1== "" ? 0:double.Parse(var__main_y1, cul)), (int)(var__main_x2== "" ? 0:double.Parse(var__main_x2, cul)), (int)(var__main_y2== "" ? 0:double.Parse(var__main_y2, cul)));
                __main_imgpal.MyBitmap  =  Other.GetBitmapFromString(dzImage.ImageClass.InvertImage(__main_imgpal.MyBitmap)) ;
                __main_frmimage_mousemove("120", (120 + (var__main_y1== "" ? 0:double.Parse(var__main_y1, cul))).ToString(cul));
            } catch(Exception e) {
                ShowError(e, "__main_imgbuttneg_click");
            }
            return ifErrorReturn;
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
        string __main_listimages()
        {
            string _local0 =""; double _local1 =0; double _local2 =0;
            string functionReturnValue = "";
            try {
                __main_alfiles.Clear();
                __main_lstfiles.Items.Clear();
                Other.FileSearch("__main_alfiles", (b4pdir + "\\dss"), "*.jpg").ToString(cul);
                __main_alfiles.Sort(Other.GetComparar(1));
                _local0  =  "0" ;
                _local1  =  (__main_alfiles.Count-1) ;
                _local2  =  double.Parse(_local0, cul) ;
                while(_local2 <= _local1) {
                    __main_lstfiles.Items.Add(System.IO.Path.GetFileName(__main_alfiles[(int)(_local0== "" ? 0:double.Parse(_local0, cul))].ToString()));
                    _local2  = 
  (_local2 + (double)1) ;
                    _local0  =  _local2.ToString(cul) ;
                }
                if (__main_lstfiles.Items.Count > (double)0) {
                    __main_lstfiles.SelectedIndex  =  0 ;
                }
                functionReturnValue = "";
            } catch(Exception e) {
                ShowError(e, "__main_listimages");
                functionReturnValue = "";
            }
            return functionReturnValue;
        }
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
        string __main_fillobjgroupcombo()
        {
            try {
                __main_cmbobjgroup.Items.Clear();
                __main_cmbobjgroup.Items.Add("Named Stars");
                ((string[])var__main_objfile)[0]  =  "objects/namedstars.csv" ;
                __main_cmbobjgroup.Items.Add("Unnamed Stars");
                ((string[])var__main_objfile)[1]  =  "objects/unnamedstars.csv" ;
                __main_cmbobjgroup.Items.Add("Binary Stars");
                ((string[])var__main_objfile)[2]  =  "objects/binaries.csv" ;
                __main_cmbobjgroup.Items.Add("Variable Stars");
                ((string[])var__main_objfile)[3]  =  "objects/variables.csv" ;
                __main_cmbobjgroup.Items.Add("Exoplanets");
                ((string[])var__main_objfile)[4]  =  "objects/exoplanets.csv" ;
                __main_cmbobjgroup.Items.Add("Messier Objects");
                ((string[])var__main_objfile)[5]  =  "objects/messier.csv" ;
                __main_cmbobjgroup.Items.Add("NGC Objects");
                ((string[])var__main_objfile)[6]  =  "objects/ngc.csv" ;
                __main_cmbobjgroup.Items.Add("IC Objects");
                ((string[])var__main_objfile)[7]  =  "objects/ic.csv" ;
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_fillobjgroupcombo");
            }
            return "";
        }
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
        string __main_offline_click()
        {
            try {
                string _flow3 = (__main_offline.SelectedIndex).ToString(cul);
                if (_flow3 == "0") {
                    if(__main_lstfiles.SelectedIndex < 0) { return "";};
                    if(MessageBox.Show("Sure to delete this image?", " Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No) { return "";};
                    // source (mnufromdss):2761:Delete(b4pdir & "\dss\" & __main_lstfiles.Item(__main_lstfiles.SelectedIndex))
                    System.IO.File.Delete(System.IO.Path.Combine(b4pdir, (b4pdir + "\\dss\\" + __main_lstfiles.Items[(int)__main_lstfiles.SelectedIndex].ToString())));
                    // source (mnufromdss):2768:Delete(Replace(b4pdir & "\dss\" & __main_lstfiles.Item(__main_lstfiles.SelectedIndex) , ".jpg" , ".idx"))
                    System.IO.File.Delete(System.IO.Path.Combine(b4pdir, (b4pdir + "\\dss\\" + __main_lstfiles.Items[(int)__main_lstfiles.SelectedIndex].ToString()).Replace(".jpg", ".idx")));
                    __main_listimages();
                } else if (_flow3== "1") {
                    __main_imgbuttofflineview_click();
                } else if (_flow3== "2") {
                    if(__main_lstfiles.SelectedIndex < 0) { return "";};
                    __main_getimagedata((b4pdir + "\\dss\\" + __main_lstfiles.Items[(int)__main_lstfiles.SelectedIndex].ToString()).Replace(".jpg", ".idx"));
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
                __main_hard.SIPEnabled  =  bool.Parse("True" .ToLower(cul)) ;
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_txtposition_gotfocus");
            }
            return "";
        }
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
            string functionReturnValue = "";
            try {
                var__main_rotdeg  = 
  ((((var__main_rotdeg== "" ? 0:double.Parse(var__main_rotdeg, cul)) + 90) % 360)).ToString(cul);
                __main_imgbuttrot.Text  =  var__main_rotdeg + ("°" as string ) .ToString(cul) ;
                __main_imgorig.MyBitmap = Other.GetBitmapFromString( __main_dr.RotateImage(__main_imgorig.MyBitmap, 90));
                __main_frmimage.drawImage(__main_frmimage.graphics, Other.GetBitmapFromString(new Bitmap(__main_imgorig.MyBitmap)), (int)(var__main_x1== "" ? 0:double.Parse(var__main_x1, cul)), (int)(var__main_y1== "" ? 0:double.Parse(var__main_y1, cul)), (int)(var__main_x2== "" ? 0:double.Parse(var__main_x2, cul)), (int)(var__main_y2== "" ? 0:double.Parse(var__main_y2, cul)));
                var__main_zoom  =  var__main_minzoom ;
                __main_imgbutthead.Text  =  ( ((string[])var__main_filedata)[1] ?? "").ToUpper(cul) + " (" + var__main_zoom + "%)" ;
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_imgbuttrot_click");
            }
            return functionReturnValue;
        }
        string __main_changetovga()
        {
            string _local5 =""; string _local8 =""; double _local10 =0; double _local11 =0;
            string functionReturnValue = "";
            try {
                // source (test1):148395:GetControls("main","")
                var__main_controls  =  this.Other.GetControls("main", "")  ;
                _local8 = "0";
                _local10  =  ((global::System.Array)var__main_controls).GetLength(0)-1 ;
                _local11  =  double.Parse(_local8, cul) ;
                while(_local11 <= _local10) {
                    _local5  =  ((string[])var__main_controls)[(int)(_local8== "" ? 0:double.Parse(_local8, cul))] ?? "" ;
                    string _flow6 = this.Other.ControlType("main", _local5);
                    if (_flow6 == "ListBox" || _flow6 == "NumUpDown" || _flow6 == "Button" || _flow6 == "TextBox" || _flow6 == "Label" || _flow6 == "ComboBox" || _flow6 == "Panel" || _flow6 == "RadioBtn" || _flow6 == "Table" || _flow6 == "ImageButton" || _flow6 == "CheckBox" || _flow6 == "Image") {
                        Control _control = (Control)htControls[((object)("_" + Dbasic.Other.FixRuntimeControlName(_local5, "main").ToLower(cul)))];
                        _control.Left  =  (int)(2*_control.Left) ;
                        _control.Top  =  (int)(2*_control.Top) ;
                        _control.Height  =  (int)(2*_control.Height) ;
                        _control.Width  =  (int)(2*_control.Width) ;
                    }
                    _local11  = 
 (_local11 + (double)1) ;
                    _local8  =  _local11.ToString(cul) ;
                }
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
            return functionReturnValue;
        }
        string __main_cmbobjgroup_selectionchanged(string var__main_index, string var__main_value)
        {
            string _local1 =""; double _local2 =0; double _local3 =0;
            string functionReturnValue = "";
            try {
                __main_tblobj.dataTable.Clear() ;
                __main_tblobj.dataTable.AcceptChanges() ;
                // source (test1):150090:LoadCSV(objfile(var__main_index),",",true,true)
                __main_tblobj.LoadCSV( ((string[])var__main_objfile)[(int)(var__main_index== "" ? 0:double.Parse(var__main_index, cul))] ?? "", ","[0], bool.Parse("true" .ToLower(cul)), bool.Parse("true" .ToLower(cul)))  ;
                __main_tblobj.TableStyles[0].GridColumnStyles[__main_tblobj.TableStyles[0].GridColumnStyles[0].MappingName].Width  =  -2 ;
                __main_tblobj.TableStyles[0].GridColumnStyles[__main_tblobj.TableStyles[0].GridColumnStyles[1].MappingName].Width  =  -2 ;
                __main_tblobj.TableStyles[0].GridColumnStyles[__main_tblobj.TableStyles[0].GridColumnStyles[2].MappingName].Width  = 
 (int)(__main_tblobj.Width-20);
                _local1  =  "3" ;
                _local2  =  __main_tblobj.dataTable.Columns.Count-1 ;
                _local3  =  double.Parse(_local1, cul) ;
                while(_local3 <= _local2) {
                    __main_tblobj.TableStyles[0].GridColumnStyles[__main_tblobj.TableStyles[0].GridColumnStyles[(int)(_local1== "" ? 0:double.Parse(_local1, cul))].MappingName].Width  =  -2 ;
                    _local3  =  (_local3 + (double)1) ;
                    _local1  =  _local3.ToString(cul) ;
                }
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_cmbobjgroup_selectionchanged");
            }
            return functionReturnValue;
        }
        string __main_mnulupe4_click()
        {
            try {
                __main_mnulupe4.Checked  =  bool.Parse("true" .ToLower(cul)) ;
                __main_mnulupe8.Checked  =  bool.Parse("false" .ToLower(cul)) ;
                __main_mnulupe2.Checked  =  bool.Parse("false" .ToLower(cul)) ;
                // source (test1):150195:setLoupe("4")
                __main_setloupe("4")  ;
                return "";
            } catch(Exception e) {
                ShowError(e, "__main_mnulupe4_click");
            }
            return "";
        }
    };
}
