/*
 * Provides one shared instance of helpers for the media browser. It reads device, region and
 * language settings from Vconf and system info, formats sizes, durations, dates and colours for
 * display, and writes the browser's playback status back to Vconf. The country code and system
 * language are read once, when that instance is built, and later calls reuse those cached values.
 * The two BRAVATRA methods read the auto data backup profile JSON from Vconf and share four cached
 * folder-name and password fields, so the order of calls decides what a later name-change check
 * compares against. Most other methods map a device, channel or source number to a string or flag.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using System;


using TextResources;
using TextResources.TextResources;


using Tizen.TV.System;
using System.Collections.Generic;
using LitJson;
using System.Text;


namespace MyContents.Common
{
    public class MyContentsUtility
    {
        // The launch's device types of the network sources (LaunchParamters.DeviceType).
        public const int SOURCE_DLNA = Device.DEVICE_TYPE_DLNA;
        public const int SOURCE_DMS_SECMOBILE = Device.DEVICE_TYPE_MOBILE_SMARTVIEW;
        public const int SOURCE_DMS_SMARTVIEW = Device.DEVICE_TYPE_PC_SMARTVIEW;
        public const int SOURCE_PTP = Device.DEVICE_TYPE_PTP;

        /// <summary>
        /// Built during type initialization, so the constructor's Vconf reads happen on first use
        /// of the class, before GetInstance returns.
        /// </summary>
        private static MyContentsUtility instance = new MyContentsUtility();

        public static MyContentsUtility GetInstance()
        {
            return instance;
        }

		/// <summary>
		/// Binary units: 2^10, 2^20 and 2^30 bytes. ConvertSizeToText uses them to pick a unit.
		/// </summary>
		private const long KB = 1024;
		private const long MB = 1048576;
		private const long GB = 1073741824;

        /// <summary>
        /// The constructor accepts a stored country code only if it appears here. Lookup stops at
        /// the first match, so an entry listed twice behaves the same as one listed once.
        /// </summary>
        private string[] COUNTRY = new string[] { "AE", "AF", "AL", "AM", "AO", "AR", "AT", "AU", "AZ",  
                                                  "BD", "BE", "BF", "BG","BH","BI","BJ","BL","BN","BO","BR","BW",
                                                  "BY","CA","CF","CG","CH","CL","CM" ,"CN","CO" ,"CR" ,"CS","CU" ,
                                                  "CY","CN" ,"DE","DK","DO","DZ","EC","EE","EG","ES","ET",
                                                  "FI","FJ","FR","GA","GB","GD","GE","GH","GN","GR" ,"GT",
                                                  "HK","HN","HU" ,"ID","IE","IL","IN","IQ","IR","IS","IT" ,
                                                  "JM","JO","JP",
                                        "KG","KH" ,"KP","KR" ,"KT" ,"KW","KZ",
                                        "LA"  ,"LB","LC","LI","LK","LR","LT" ,"LU","LV", "LY",
                                        "MA" ,"MC","MD" ,"MG","ML","MM" ,"MN", "MO" ,"MT" , "MU" ,"MW","MX","MY", "MZ",
                                         "NA","NE","NG","NI" ,"NL","NO" ,"NP","NZ" ,
                                                 "OM","PA","PE","PG","PH","PK" ,"PL" , "PT","PY",
                                                "QA", "RO","RU",
                                                 "SA","SC", "SD" ,"SE" ,"SG","SI" ,"SK" ,"SM"  , "SN","SO", "SY" , "SZ",
                                        "TD"   ,"TG" ,"TH" ,"TJ", "TM" ,"TN" ,"TR" ,  "TW" , "TZ",   
                                                 "UA" , "UG", "US" ,"UY","UZ",
                                                 "VC" , "VE", "VN" ,"YE" , "YU" ,  "ZA" ,"ZM" , "ZR" ,"ZW"  };


        /// <summary>
        /// Holds the validated and remapped country code. It is never empty after construction.
        /// </summary>
        private string countrycode = "";



        /// <summary>
        /// These four fields cache the First and Second folder names and passwords from the backup
        /// profile. IsBRAVATRAFolder writes them, and IsBRAVATRAFolderNameChange both compares
        /// against them and then overwrites them.
        /// </summary>
        private string saveFirstFolderName = "";
        private string saveSecondFolderName = "";
        private string saveFirstPassword = "";
        private string saveSecondPassword = "";

        public bool IsEnlarge = false;
        public float EnlargeRate = 1.2F;

        public bool Ishightcontrast = false;


        public string firstScreenPkgName = "";

        /// <summary>
        /// This field initializer runs once, when the single instance is created. GetDateText
        /// therefore keeps using the language that was current at that moment.
        /// </summary>
        private   string sysLanguage = Vconf.GetString("db/menu_widget/language");

        /// <summary>
        /// A fixed en-US culture, so the KB, MB and GB figures always use a period as the decimal
        /// separator, whatever the system locale is.
        /// </summary>
        private System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-US");


        private MyContentsUtility()
        {
            Logger.E("Create global time format ");
            // If the stored code is empty it becomes "US". If it is not in COUNTRY it also becomes
            // "US". Only after that check are DZ and BG remapped, so a remapped code always comes
            // from the list.
            countrycode = Vconf.GetString("db/comss/countrycode");
            firstScreenPkgName = Vconf.GetString("db/first_screen/type");

            int i = 0 ;
            Logger.E(" [utility ]----countrycode  = " + countrycode );

              if(string.IsNullOrEmpty(countrycode) )
            {
                   countrycode = "US";
            }
            
                Logger.E(" [utility ]  COUNTRY.CODE.length:" +   COUNTRY.Length );
	            // The loop leaves i equal to COUNTRY.Length only when nothing matched. The check
	            // after the loop relies on that to detect an unknown code.
	            for (i = 0; i < COUNTRY.Length ; i++)
	            {
	                if (countrycode == COUNTRY[i])
	                {
	                    Logger.E(" [utility ] find countrycode  i:" + i );
	                      break ;
	                }
	            }

	            if (i >= COUNTRY.Length)
	            {
	                Logger.E(" [utility ] set countrycode  to default US");
	                countrycode = "US";
	            } 

            // These remaps run after validation. For example, a stored "BG" passes the list check
            // and is returned by GetCountryCode as "GB".
            if( countrycode == "DZ" )
            {
               countrycode = "AF" ;
            }else if( countrycode == "BG" ){
               countrycode = "GB" ;
            }
        }

        //----implementing date format as per product requirement

        public string GetDateText(DateTime dt)
        {
            string text = "";

            Logger.E("Utility GetDateText sysLanguage: " + sysLanguage);

            // With no language set, the date uses month/day/year. Korean and Chinese locales use
            // year/month/day, en_US uses month/day/year, and every other language uses
            // day/month/year. For example, 5 March 2024 under de_DE gives "05/03/2024".
            if (String.IsNullOrEmpty(sysLanguage))
            {
                text = string.Format("{0:MM/dd/yyyy}", dt);
            }
            else
            {
                if ((sysLanguage.Equals("ko_KR.utf8")) || (sysLanguage.Equals("zh_CN.utf8")) || (sysLanguage.Equals("zh_HK.utf8")) || (sysLanguage.Equals("zh_TW.utf8")))
                {
                    text = string.Format("{0:yyyy/MM/dd}", dt);
                }
                else if (sysLanguage.Equals("en_US.utf8"))
                {
                    text = string.Format("{0:MM/dd/yyyy}", dt) ;
                }
                else
                {
                    text = string.Format("{0:dd/MM/yyyy}", dt);
                }
            }
            
            return text;
        }


        /// <summary>
        /// Expects a string such as "#RRGGBB". Index 0 is skipped and three hex pairs are read from
        /// positions 1, 3 and 5, so a string shorter than 7 characters makes Substring throw. Each
        /// channel is scaled from 0–255 to 0–1. For example, "#FF8000" with alpha 128 gives {1.0,
        /// 0.502, 0.0, 0.502}.
        /// </summary>
        public float[] GetColor(string value, int alpha)
        {
		    string temp ;
	        float[] multi_color = { 0.0F, 0.0F, 0.0F };//[3]
		    float[] color = { 0.0F, 0.0F, 0.0F, 0.0F };//[4]ToTable/Image color data type changed to float
		    temp = value.Substring(1,2);
		    // Convert.ToInt32 with base 16 accepts the "0x" prefix, so "0xFF" parses as 255.
		    multi_color[0] = System.Convert.ToInt32( "0x" + temp , 16);
		    temp = value.Substring(3, 2 );
		    multi_color[1] = System.Convert.ToInt32( "0x" + temp , 16);
		    temp = value.Substring(5, 2 );
		    multi_color[2] = System.Convert.ToInt32( "0x" + temp , 16);
		    color[0] = (float) ( multi_color[0] / 255.0 );
		    color[1] = (float)( multi_color[1] / 255.0 );
		    color[2] = (float)( multi_color[2] / 255.0 );
		    color[3] = (float)( alpha / 255.0 );
		    return color;
        }

        /// <summary>
        /// Parses the colour the same way as GetColor, but here alpha is a percentage, not a 0–255
        /// value.
        /// </summary>
        public float[] GetHighContrast(string value, int alpha)
        {
            string temp ;
	        float[] multi_color = {0.0F, 0.0F, 0.0F } ;//[3]
            float [] highcolor = { 0.0F, 0.0F, 0.0F, 0.0F }; //[4] //ToTable/Image highcolor data type changed to float
	        int pal = 0 ;
	
		    temp = value.Substring(1,2);
		    multi_color[0] = System.Convert.ToInt32( "0x" + temp , 16);
		    temp = value.Substring(3,2);
		    multi_color[1] = System.Convert.ToInt32( "0x" + temp , 16);
		    temp = value.Substring(5,2);
		    multi_color[2] = System.Convert.ToInt32( "0x" + temp , 16);
	
		    // Integer arithmetic truncates: alpha 50 gives 255*50/100 = 127, so the alpha channel
		    // becomes 127/255 ≈ 0.498. Alpha 0 leaves pal at 0, which makes the colour fully
		    // transparent.
		    if(0 != alpha) pal = int.Parse(( 255 * alpha / 100 ).ToString() );// ToTable/Image palpha data type changed to int
		
		    highcolor[0] = (float)(multi_color[0] / 255.0 );
		    highcolor[1] = (float)( multi_color[1] / 255.0 );
		    highcolor[2] = (float)( multi_color[2] / 255.0 );
		    highcolor[3] = (float)( pal / 255.0 );
		    return highcolor;
        }

        public string GetFirstScreenPkgName()
        {
            return firstScreenPkgName;
        }

        public string GetCountryCode()
        {
            return countrycode;
        }


        public bool Gethightcontrast()
        {
            return Ishightcontrast;
        }

        public bool GetEnlarge()
        {
            return IsEnlarge;
        }

        /// <summary>
        /// Picks the largest unit that keeps the value at 1 or more. For example, 1536 gives
        /// "1.50KB" and 5368709120 gives "5.00GB". Sizes below 1024, including negative ones, take
        /// the byte branch.
        /// </summary>
        public string ConvertSizeToText(long size)
        {
        	string str="";
        	double value=0;

        	Logger.E("convertSizeToText size:"+size);
        	if(size < KB)
        	{
        		// The byte branch formats with the current culture, while the other branches pass
        		// the fixed en-US culture.
        		str=size.ToString("F2")+"B";
        	}
        	else if(size/MB < 1)
        	{
        		value=size/(1024.0);
        		Logger.E("convertSizeToText KB size:"+value);
        		str=value.ToString("F2", this.cultureInfo)+"KB";
        	}
        	else if(size/GB < 1)
        	{
        		value=size/(1048576.0);
        		Logger.E("convertSizeToText MB size:"+value);
        		str=value.ToString("F2", this.cultureInfo)+"MB";
        	}
        	else
        	{
        		value=size/(1073741824.0);
        		Logger.E("convertSizeToText GB size:"+value);
        		str=value.ToString("F2", this.cultureInfo)+"GB";
        	}

        	Logger.E("ConvertSizeToText:"+str);
        	return str;
        }

        /// <summary>
        /// When isUhd is true, duration is already in seconds. Otherwise it is in milliseconds and
        /// is divided down first.
        /// </summary>
        public string GetTimeString( long duration ,bool isUhd)
        {
			long sec = 0;
		  
            if(isUhd)
            {
				sec = duration;
			}else{
				sec=duration/1000;
			}

        	// Worked example: 3725000 ms gives 3725 s, which is hour 1, min 2, sec 5, so the
        	// result is "1:02:05". With 65000 ms the hour is 0, so only "01:05" is returned.
        	// Minutes and seconds are zero-padded to two digits, but hours are never padded.
        	long hour = sec / ( 60 * 60 ) ;
        	long min = ( sec % ( 60 * 60 ) ) / 60 ;
        	long tempsec= sec % 60 ;

        	string strTIme =( tempsec > 9 ) ? tempsec.ToString() : "0" + tempsec.ToString() ;
        	string strMin =( min > 9 ) ? min.ToString(): "0" + min.ToString() ;

        	return (hour == 0) ? strMin + ":" + strTIme : hour.ToString() + ":" + strMin + ":" + strTIme;
        }
        
        public string GetDateString(int date)
        {
            return "";
        }


        /// <summary>
        /// Returns true only when the platform smart type is exactly 1. Any other value gives
        /// false.
        /// </summary>
        public bool GetTizenLiteFlag()
        {
        	int platformSmartType = 0;
        	platformSmartType = Tizen.TV.System.Config.system_info.GetInt(Tizen.TV.System.Config.SystemInfoKeye.SystemInfoKeyPlatformSmartType);
        	Logger.E("[Utility]GetTizenLiteFlag platformSmartType:"+platformSmartType);
        	if(platformSmartType == 1)//TIZEN_LITE
        	{
        		return true;
        	}
        	else
        	{
        		return false;
        	}
        }


        public bool GetCopySupportFlag()
        {
        	bool ret;

        	ret = Tizen.TV.System.Config.system_info.GetBoolean(Tizen.TV.System.Config.SystemInfoKeye.SUPPORT_COPY);
            Logger.E("GetCopySupportFlag ret:"+ret.ToString());
        	return ret;
        }


        public bool GetHDSupportFlag()
        { 	
        	bool ret;

        	ret = Tizen.TV.System.Config.system_info.GetBoolean(Tizen.TV.System.Config.SystemInfoKeye.SUPPORT_MYCONTENT_HD);
            Logger.E("GetHDSupportFlag ret:"+ret.ToString());
        	return ret;
        }


        /// <summary>
        /// Any nonzero value of the PVR-supported key counts as record support.
        /// </summary>
        public bool GetRecordSupportFlag()
        {
        	int status=0;

        	Logger.E("GetRecordSupportFlag ");
        	status=Tizen.TV.System.Config.system_info.GetInt(Tizen.TV.System.Config.SystemInfoKeye.SystemInfoKeyPvrSupported);
        	Logger.E("GetRecordSupportFlag: ret = "+status);
        	return status != 0;
        }

        /// <summary>
        /// Measures the rendered width of text with a throwaway label that is never added to a
        /// view. The label gets the fixed font family and the given point size, its natural width
        /// is read, and 1 is added. The label is disposed before returning.
        /// </summary>
        public int GetTextWidth(string text, int fontSize )
        {
        	int textwidth = 0;

        	Logger.E("GetTextWidth >>>> text:" + text);



            Tizen.TV.Service.SAF.SAFTextLabel textView = new Tizen.TV.Service.SAF.SAFTextLabel(); 
            textView.FontFamily = "QuavilorOneUI_400 30px";
            textView.PointSize = fontSize;
            textView.Text = text;
            textwidth = textView.NaturalSize2D.Width + 1;



        	Logger.E("GetTextWidth >>>> textWidth:" + textwidth );

            textView.Dispose();

        	return textwidth;
        }


        public string GetLocalSet()
        {
        	string ret;

        	ret = Tizen.TV.System.Config.system_info.GetString(Tizen.TV.System.Config.SystemInfoKeye.SystemInfoKeyLocalSet);
        	Logger.E( "GetLocalSet: ret = " + ret);

        	return ret;
        }


        public bool Get360Support()
        {
        	bool ret = false;

        	ret = Tizen.TV.System.Config.system_info.GetBoolean(Tizen.TV.System.Config.SystemInfoKeye.SystemInfoKey360vrSupport);
        	Logger.E("Get360Support ret=" + ret );
        	return ret;
        }


        /// <summary>
        /// Strips the last "-" and everything after it. For example, "ABC-DEF-1" becomes "ABC-DEF".
        /// An empty value, a value with no dash, or a value whose only dash is at position 0 all
        /// yield "".
        /// </summary>
        public string GetBoardType()
        {
        	Logger.E("GetBoardType");
			
			int index=0;
			string buf="";
			
        	string ret = Tizen.TV.System.Config.system_info.GetString(Tizen.TV.System.Config.SystemInfoKeye.P_BOARD);
        	Logger.E("GetBoardType:"+ret);

            if (!String.IsNullOrEmpty(ret))
            {
                index = ret.LastIndexOf("-");
                if (index > 0)
                {
                    ret=ret.Substring(0,index);
                    buf = ret;
                }
            }
            return buf;
        }


        /// <summary>
        /// Product type 2 means BD. If reading the product type throws, the method falls back to
        /// checking whether the device name from Vconf contains "UBD".
        /// </summary>
        public bool IsBdDevice()
        {
        	bool ret=false;
        	try
            {
                int productType = Tizen.TV.System.Config.system_info.GetInt(Tizen.TV.System.Config.SystemInfoKeye.SystemInfoKeyProductType);
                Logger.E("IsBdDevice ret:" + productType);

                if (productType == 2) //BD
                {
                    Logger.E("Device is BD");
                    ret = true;
                }
                else
                {
                    ret = false;
                }

            }
            catch (Exception e)
            {
                Logger.E("IsBdDevice getIntValue(SystemInfo.KEY_PRODUCT_TYPE) e:" + e.Message);


                String deviceNameTmp = Vconf.GetString("db/menu/network/devicename/tv_name");//BD_TIZEN1.0_HK/BD4_HK,BD4_TH,BD5_TH
                Logger.E("IsBdDevice device_name "  + deviceNameTmp);
                if (deviceNameTmp.IndexOf("UBD") != -1)
                {
                    Logger.E("Device is BD");
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Product type 8 means HTV. Unlike IsBdDevice, there is no fallback: an exception simply
        /// leaves the result false.
        /// </summary>
        public bool IsHtvDevice()
        {
        	bool ret=false;
        	try
            {
                int productType = Tizen.TV.System.Config.system_info.GetInt(Tizen.TV.System.Config.SystemInfoKeye.SystemInfoKeyProductType);

                Logger.E("IsHtvDevice ret:" + productType);

                if (productType == 8) //HTV
                {
                    Logger.E("Device is Htv");
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            catch (Exception e)
            {
                Logger.E("IsHtvDevice getIntValue(SystemInfo.KEY_PRODUCT_TYPE) error: " + e.Message);
            }

            return ret;
        }

        /// <summary>
        /// Return codes: 0 means the folder is not a backup folder or a precondition failed, 1
        /// means a matching folder with no password, 2 means a matching folder that needs a
        /// password, and 3 means the profile has neither entry and the folder is literally "Auto
        /// Data Backup". Only India local sets on Bluetooth-capable sets with deviceType 1 or 2 get
        /// past the gates.
        /// </summary>
        public int IsBRAVATRAFolder(string folderName,int deviceType)
        {
            Logger.E("[Utility] IsBRAVATRAFolder folderName " + folderName );

            int bret = 0;
            string localSet;
            string usbId;
            string strTemp;
            string firstUsbId;
            string checkIf;

            localSet = GetLocalSet();

        	//!defect 161007 OrsayWEB-iOS7-NEW OTP24520 Now Player >> Multimedia >> USB >> Auto Data Backup (Android skin is different) 
            if(localSet != "EA_INDIA" && localSet != "ED_INDIA" )
            {
                Logger.E("[Utility] LocalSet is not EA_INDIA/ED_INDIA");
                return bret;
            }

            if(SupportBtCheck() == false)
            {
                Logger.E("[Utility] not support BlueTooth");
                return bret;
            }

            if(deviceType != 1 && deviceType != 2)
            {
                return bret;
            }


            // An empty path cannot be indexed, so it returns 0 first, as IsBRAVATRAFolderNameChange
            // does.
            if (string.IsNullOrEmpty(Global.GetInstance().CurrentPath) )
            {
                return bret;
            }
            // Builds the id that profile entries are matched against: the current USB id plus the
            // path's last character, or '0' if that character is not a digit. For example, id
            // "ABC" with path "/mnt/sda1" gives "ABC1", and a path ending in "/" gives "ABC0".
            char lastCurrentPathChar=Global.GetInstance().CurrentPath.ToCharArray()[Global.GetInstance().CurrentPath.Length-1];
            if(!Char.IsDigit(lastCurrentPathChar))
            {
                lastCurrentPathChar='0';
            }

        	usbId= Global.GetInstance().CurrentUSBId +lastCurrentPathChar;
        	Logger.E("Current  usbId "+ usbId );

            strTemp = Vconf.GetString("db/autodatabackup/userprofile");
            Logger.E("db/autodatabackup/userprofile " + strTemp);

            JsonData rootObj;
			try
			{
             	// An unparsable profile ends the check with 0 before any cached field is touched.
             	rootObj = JsonMapper.ToObject(strTemp);
			}catch(Exception e)
			{
				 Logger.E("IsBRAVATRAFolder get tmp Value error: " + e.Message);

				 return bret;
			} 
             
            // If ContainsKey itself throws, the error is only logged and the method continues into
            // the entry reads below.
            try
            {
                bool contains1 = rootObj.ContainsKey("First");
                bool contains2 = rootObj.ContainsKey("Second");
                if (!contains1 && !contains2)
                {
                    if (folderName == "Auto Data Backup")
                    {
                        Logger.E("[Utility] folderName Auto Data Backup is BRAVATRAFolder");
                        bret = 3;
                    }
                    return bret;
                }
            }
            catch (Exception e)
            {
                Logger.E("IsBRAVATRAFolder get ContainsKey First/Second error: " + e.Message);
            }



            // These assignments update the shared fields that IsBRAVATRAFolderNameChange later compares
            // against. Calling this method therefore resets its baseline as a side effect.
            try{
           		 // If the First entry or any of its three keys cannot be read, all three values
           		 // are cleared together. This means a partial entry never matches.
           		 saveFirstFolderName  = rootObj["First"]["FolderName"].ToString() ;
           		 saveFirstPassword = rootObj["First"]["Password"].ToString() ;
          		 firstUsbId = rootObj["First"]["UsbId"].ToString() ;

          }
          catch(Exception e)
            {
                saveFirstFolderName = "";
                saveFirstPassword = "";
                firstUsbId = "" ;
                Logger.E("IsBRAVATRAFolder get first Value error: " + e.Message);
            }


            try{
            	 saveSecondFolderName = rootObj["Second"]["FolderName"].ToString();
           		 saveSecondPassword = rootObj["Second"]["Password"].ToString();
            	 checkIf = rootObj["Second"]["UsbId"].ToString() ;
            }
            catch(Exception e)
            {
                saveSecondFolderName="";
                saveSecondPassword="";
                checkIf="" ;

                Logger.E("IsBRAVATRAFolder get second Value error: " + e.Message);
            }


            // check first folder name
            if (usbId.Equals(firstUsbId))  // check if id has same value then check password
            {
                if (folderName.Equals(saveFirstFolderName))
                {
                    Logger.E("FolderName1 is BRAVATRAFolder" );
                    if (saveFirstPassword == "")
                    {
                        bret = 1; // access
                    }
                    else
                    {
                        bret = 2; // need password
                    }
                }
            }


            // check second folder name
            if (usbId.Equals(checkIf))  // check if id has same value then check password
            {
                if (folderName.Equals(saveSecondFolderName))
                {
                    Logger.E("strFolderName2 is BRAVATRAFolder" );
                    if (saveSecondPassword == "")
                    {
                        bret = 1;
                    }
                    else
                    {
                        bret = 2;
                    }
                }

            }

            return bret;
        }

        /// <summary>
        /// Reports whether the First or Second entry for the open USB id has a different name or
        /// password than the cached values. It applies the same region, device, Bluetooth and path
        /// gates as IsBRAVATRAFolder, and each gate returns false without touching the cache.
        /// </summary>
        public bool IsBRAVATRAFolderNameChange(int deviceType)
        {
            Logger.E("[Utility] IsBRAVATRAFolderNameChange");

            bool bret = false;

            string localSet = GetLocalSet();
            if (localSet != "EA_INDIA" && localSet != "ED_INDIA")
            {
                Logger.E("[Utility] LocalSet is not EA_INDIA/ED_INDIA");
                return bret;
            }

            if (deviceType != 1 && deviceType != 2)
            {
                Logger.E("IsBRAVATRAFolderNameChange Current device is not USB, return");
                return bret;
            }

            if(SupportBtCheck() == false)
            {
                Logger.E("[Utility] not support BlueTooth");
                return bret;
            }

            if (string.IsNullOrEmpty(Global.GetInstance().CurrentPath) )
            {
                return bret;
            }


            char lastCurrentPathChar = Global.GetInstance().CurrentPath.ToCharArray()[Global.GetInstance().CurrentPath.Length - 1];
            if (!Char.IsDigit(lastCurrentPathChar))
            {
                lastCurrentPathChar = '0';
            }

            string usbId = Global.GetInstance().CurrentUSBId + lastCurrentPathChar;
            Logger.E("Current  usbId "+ usbId );
            
            string userprofile = Vconf.GetString("db/autodatabackup/userprofile");
            Logger.E("db/autodatabackup/userprofile " + userprofile);
            Logger.E("saveFirstFolderName " + saveFirstFolderName);
            Logger.E("saveSecondFolderName " + saveSecondFolderName);
            
            JsonData rootObj;
            try
            {
                rootObj = JsonMapper.ToObject(userprofile);
            }
            catch (Exception e)
            {
                // The empty string becomes a JsonData string value. Indexing it fails in both
                // blocks below, so both slots read as empty and the cache is cleared at the end.
                rootObj = "";
                Logger.E("IsBRAVATRAFolder get tmp Value error: " + e.Message); 
            }
            

            string saveFirstFolderName_=string.Empty;
            string saveFirstPassword_=string.Empty;
            string temp_usbId=string.Empty;
            try
            {
                saveFirstFolderName_ = rootObj["First"]["FolderName"].ToString();
                saveFirstPassword_ = rootObj["First"]["Password"].ToString();
                temp_usbId = rootObj["First"]["UsbId"].ToString();
            }
            catch (Exception e)
            {
                saveFirstFolderName_ = "";
                saveFirstPassword_ = "";
                temp_usbId = "";
                Logger.E("IsBRAVATRAFolder get first Value error: " + e.Message);
            }

            string saveSecondFolderName_=string.Empty;
            string saveSecondPassword_=string.Empty;
            string temp_usbId2=string.Empty;
            try
            {
                saveSecondFolderName_ = rootObj["Second"]["FolderName"].ToString();
                saveSecondPassword_ = rootObj["Second"]["Password"].ToString();
                temp_usbId2 = rootObj["Second"]["UsbId"].ToString();
            }
            catch (Exception e)
            {
                saveSecondFolderName_ = "";
                saveSecondPassword_ = "";
                temp_usbId2 = "";
                Logger.E("IsBRAVATRAFolder get second Value error: " + e.Message);
            }

            // A slot counts as changed only if its name or password differs from the values cached
            // by the last call to either BRAVATRA method, and only if that slot belongs to the USB id
            // now open.
            if (!saveFirstFolderName.Equals(saveFirstFolderName_)
                || !saveFirstPassword.Equals(saveFirstPassword_) )
            {
                if (usbId.Equals(temp_usbId))
                {
                    bret = true;
                }
            }

            if (!saveSecondFolderName.Equals(saveSecondFolderName_)
                || !saveSecondPassword.Equals(saveSecondPassword_))
            {
                if (usbId.Equals(temp_usbId2))
                {
                    bret = true;
                }
            }

            // The cache is overwritten whether or not a change was found. A second call with the
            // same profile therefore returns false, and each change is reported only once.
            this.saveFirstFolderName = saveFirstFolderName_;
            this.saveSecondFolderName = saveSecondFolderName_;
            this.saveFirstPassword = saveFirstPassword_;
            this.saveSecondPassword = saveSecondPassword_;
            return bret;
        }


        /// <summary>
        /// Reads the Bluetooth-supported key from system info. The two BRAVATRA methods use it as a
        /// gate.
        /// </summary>
        public bool SupportBtCheck()
        {
        	bool supportBt=false;
        	bool supportFlag=false;

        	supportFlag =  Tizen.TV.System.Config.system_info.GetBoolean(Tizen.TV.System.Config.SystemInfoKeye.SystemInfoKeyBluetoothSupported);
        	if(supportFlag)
        	{
        		Logger.E("Bluetooth supported");
        		supportBt=true;
        	}
        	else
        	{
        		Logger.E("Bluetooth not supported");
        		supportBt=false;
        	}

        	return supportBt;
        }


       // defect 160903 OrsayWEB: Simultaneously Video and Music Jump returns a black screen  --start
        public void WriteMycontentStatus(string status, string deviceName, string deviceType)
        {
            string strValue;

            string playback = "no";

            if (status == "on")
            {
                if (MyContentsStatusMachine.GetCurrentStatus() == StatusMachine_Status.BROWSER_ACITVE)
                {
                    playback = "yes";
                }
                else
                {
                    return;
                }
            }else{
                if (MyContentsStatusMachine.GetCurrentStatus() == StatusMachine_Status.BROWSER_DEACITVE)
                {
                    playback = "no";
                }
                else
                {
                    return;
                }
            }

            // Builds a JSON object with "browser" holding app_name, source_type, device_name and
            // active. For example, {"browser":{"app_name":"My Content
            // Browser",...,"active":"yes"}}.
            JsonData rootObj = new JsonData();
            rootObj["browser"] = new JsonData();
            rootObj["browser"]["app_name"] = "My Content Browser";
            rootObj["browser"]["source_type"] = deviceType;
            rootObj["browser"]["device_name"] = deviceName;
            rootObj["browser"]["active"] = playback;

            strValue = rootObj.ToJson();
            Logger.E("WriteMycontentStatus set  content_playing_info strValue:" + strValue);
            try
            {
                 // Failures from Vconf are logged and swallowed, so callers cannot tell whether
                 // the status was written.
                 int isok = Vconf.SetString("memory/iot/thing/content_playing_info", strValue);
            }
            catch (Exception e)
            {
                Logger.E("WriteMycontentStatus set  content_playing_info error:" + e.Message);
            }
        }


        // BD port
        public void WriteMycontentStatusBD()
        {
            if (this.IsBdDevice())
            {
                Logger.E("WriteMycontentStatusBD It is BD device write oled_text");
                Vconf.SetString("memory/system/oled_text", "MULTIMEDIA");
            }
            else
            {
                Logger.E("writeMycontentStatusBD It is not BD device");
            }
        }


        /// <summary>
        /// Together with getTvMode, this reads the channel type as: 1 air analog, 2 air digital, 3
        /// cable analog, 4 cable digital. Any other value gives an empty string here.
        /// </summary>
        public string GetSignalType(int channelType) 
        {
            string ret = "";
             //Egypt ANT.0042.01 Menu Change
            switch (channelType) {
            case 1:
            case 2:
                ret = TextResources.TextResources.Resources.COM_SID_AIR;
                break;
            case 3:
            case 4:
                ret = TextResources.TextResources.Resources.COM_SID_CABLE;
                break;
            default:
                ret = "";
                break;
            }


            return ret;
        }


        /// <summary>
        /// 1 and 3 give the literal "ATV", 2 and 4 give the localized DTV string, and any other
        /// value gives "".
        /// </summary>
        public string getTvMode(int chanelType)
        {
            string ret = "";
            switch (chanelType)
            {
                case 1:
                case 3:
                {
                    ret = "ATV";
                    break;
                }
                case 2:
                case 4:
                {
                    ret = TextResources.TextResources.Resources.COM_SID_DTV;
                    break;
                }
                default:
                {
                    break;
                }
            }
            return ret;
        }



	    //defect_171320 OrsayWEB:[Web Browser + Pop up] popup for error code
        public int GetNumberFromText(string text)
        {
        
            int actualNumber = 1;
            Logger.E("utiliy  getNumberFromText : " + text);

            if(string.IsNullOrEmpty(text))
            {
                return actualNumber;
            }

            if (text.Equals(TextResources.TextResources.Resources.UID_TENTH))
            {
                actualNumber = 10;
            }
            else if (text.Equals(TextResources.TextResources.Resources.UID_ELEVENTH))
            {
                actualNumber = 11;
            }
            else if (text.Equals(TextResources.TextResources.Resources.UID_TWELFTH))
            {
                actualNumber = 12;
            }
            else if (text.Equals(TextResources.TextResources.Resources.UID_THIRTEENTH))
            {
                actualNumber = 13;
            }
            else if (text.Equals(TextResources.TextResources.Resources.UID_FOURTEENTH))
            {
                actualNumber = 14;
            }
            else if (text.Equals(TextResources.TextResources.Resources.UID_FIFTEENTH))
            {
                actualNumber = 15;
            }
            else if (text.Equals(TextResources.TextResources.Resources.UID_SIXTEENTH))
            {
                actualNumber = 16;
            }
            else if (text.Equals(TextResources.TextResources.Resources.UID_SEVENTEENTH))
            {
                actualNumber = 17;
            }
            else if (text.Equals(TextResources.TextResources.Resources.UID_EIGHTEENTH))
            {
                actualNumber = 18;
            }
            return actualNumber;
        
        }
	    //defect_181566 Compliance:CPNDTV(2015 QE) : Invalid friendly name is provided  
        public string GetCurrentSource(int deviceType)
        {
            string source = "SOURCE_MSC";
            switch (deviceType)
            {
                case 1:
                case 2:
                case 3:
                {
                    source = "SOURCE_MSC";
                    break;
                }
                case 4:
                case 5:
                case 6:
                {
                    source = "SOURCE_DLNA";
                    break;
                }
                case 7:
                {
                    source = "SOURCE_PTP";
                    break;
                }
            }
            return source;
        }
        //defect_181566 Compliance:CPNDTV(2015 QE) : Invalid friendly name is provided 
        public int GetCurrentSourceInt(int deviceType)
        {
            int source = 102;
            switch (deviceType)
            {
                case 1:
                case 2:
                case 3:
                {
                    source = 102;
                    break;
                }
                case 4:
                case 5:
                case 6:
                {
                    source = 115;
                    break;
                }
                case 7:
                {
                    source = 103;
                    break;
                }
            }
            return source;
        }

        //defect161007 OrsayWEB-iOS7-NEW OTP24520 Now Player >> Multimedia >> USB >> Auto Data Backup (Android skin is different)  
        public void SetPropertyMap(Object obj, String type, String imgurl, String path)
        {
            PropertyMap pm = obj as PropertyMap;

            Logger.E("[MyContentsUtility] SetPropertyMap type = " + type + ", imgurl = " + imgurl + ", path = " + path);

            if (pm == null)
            {
                Logger.E("[MyContentsUtility] SetPropertyMap object property is null");
                return;
            }


            if ( !string.IsNullOrEmpty(type) && type.Equals("image"))
            {
                Logger.E("[MyContentsUtility] SetPropertyMap image type");

                // The image visual uses imgurl as its image and path as its alpha mask, with a
                // desired size of 418 by 418.
                PropertyValue type_value = new PropertyValue((int)Visual.Type.Image);

                PropertyValue url_value = new PropertyValue( imgurl );

                PropertyValue alphaMaskURL_value = new PropertyValue( path );

                PropertyValue desiredHeight_value = new PropertyValue(418);

                PropertyValue desiredWidth_value = new PropertyValue(418);

                pm.Add(Visual.Property.Type, type_value)
                    .Add(ImageVisualProperty.URL, url_value)
                    .Add(ImageVisualProperty.AlphaMaskURL, alphaMaskURL_value)
                    .Add(ImageVisualProperty.DesiredHeight, desiredHeight_value)
                    .Add(ImageVisualProperty.DesiredWidth, desiredWidth_value);

                if(type_value!=null) type_value.Dispose();
                if(url_value!=null) url_value.Dispose();
                if(alphaMaskURL_value!=null) alphaMaskURL_value.Dispose();
                if(desiredHeight_value!=null) desiredHeight_value.Dispose();
                if(desiredWidth_value!=null) desiredWidth_value.Dispose();
            }
            else if (!string.IsNullOrEmpty(type) && type.Equals("NPatch"))
            {
                Logger.E("[MyContentsUtility] SetPropertyMap npatch type");
                PropertyValue type_value = new PropertyValue((int)Visual.Type.NPatch);
                // In the N-patch branch, path is the image URL and imgurl is not used.
                PropertyValue url_value = new PropertyValue( path );


                pm.Add(Visual.Property.Type, type_value);
                pm.Add(NpatchImageVisualProperty.URL, url_value);

                if(type_value!=null) type_value.Dispose();
                if(url_value!=null) url_value.Dispose();	
            }

             Logger.E("[MyContentsUtility] SetPropertyMap end");
        }


        /// <summary>
        /// Returns true only for USB device types 1 and 2 on the India, Sri Lanka, Nepal or
        /// Bangladesh local sets.
        /// </summary>
        public bool IsSupportMusicTV(int deviceType)
        {
            Logger.E("[Utility] IsIndia");
        	
            bool bret = false;

        	if(deviceType != 1 && deviceType != 2)
        	{
        		Logger.E("[Utility] not USB, not support MusicTV");
        		return bret;
        	}

            string localSet = GetLocalSet();
            if (localSet.Equals("EA_INDIA") || localSet.Equals("ED_INDIA")
                || localSet.Equals("EA_SRI") || localSet.Equals("EA_NEPAL") || localSet.Equals("EA_BANGLA"))
            {
                Logger.E("[Utility] LocalSet is EA_INDIA/ED_INDIA");
                bret = true;
            }

            return bret;
        }


        // BD port
		public string HttpChangeToDlna(string strUrl)
		{
			Logger.E( "[MyContentsUtility] HttpChangeToDlna before " + strUrl);
			string strHttpToDlna;
			string httpCmp = strUrl.Substring(0, 4);
			if(httpCmp == "http")
			{
				strHttpToDlna = "dlna" + strUrl.Remove(0,4);
			}
			else
			{
				strHttpToDlna = strUrl;
			}

			Logger.E( "[MyContentsUtility] HttpChangeToDlna after " + strHttpToDlna);
			return strHttpToDlna;
		}
    }
}
