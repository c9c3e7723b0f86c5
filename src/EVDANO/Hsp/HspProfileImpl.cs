/*
 * Serves profile data to the HSP layer from Orange. The load methods fetch ProfileInfo or
 * DetailProfileInfo objects, append them to two private lists, and return their list positions
 * wrapped in HSPProfile, HSPDetailedProfile or HSPMyProfile. The getters take those positions back
 * and read fields from the matching list, returning -1, null or NOT_AVAILABLE past the end. Most
 * methods look up their callback in HSPCallbackHandler by an integer handle when Orange answers,
 * and unregister it after calling it; LoadMyProfile takes its callback directly. The Report
 * methods send nickname, birth date, gender and status-message changes through Orange and map
 * result codes the same way as the loaders.
 */
using EVDANO.Hsp;
using Hanoi;
using System.Collections.Generic;

namespace EVDANO.Hsp
{
	/// <summary>
	/// Profiles are returned as integer indexes into lists that only ever grow, so an index stays
	/// valid for the lifetime of the singleton.
	/// </summary>
	public class HspProfileImpl
	{
		/// <summary>
		/// This is created on the first read of Instance, and both lists live as long as it does.
		/// </summary>
		private static HspProfileImpl _instance = null;
		
		/// <summary>
		/// Entries are appended on every load and never removed, so the same member can appear more
		/// than once.
		/// </summary>
		private List<ProfileInfo> _profileList = new List<ProfileInfo>();
		/// <summary>
		/// This list is indexed separately from _profileList, so an index from one does not address
		/// the other.
		/// </summary>
		private List<DetailProfileInfo> _detailProfileList = new List<DetailProfileInfo>();

		/// <summary>
		/// Each caller that goes through this property shares the same two lists, so indexes handed
		/// out to one caller are valid for all of them.
		/// </summary>
		public static HspProfileImpl Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new HspProfileImpl();
                }
                return _instance;
            }
        }
		
		public HspProfileImpl()
		{
			
		}
		
        /// <summary>
        /// count is not read, so the requested members come from memberNos alone. Each returned
        /// profile gets a new index, even if that member was loaded before.
        /// </summary>
        public void LoadProfile(long[] memberNos, int count, int handle)
        { 
            // The array is copied into a list for Orange; a null memberNos makes the List
            // constructor throw.
            Orange.Profile(new List<long>(memberNos), 
                delegate(OrangeResult result, Dictionary<long, ProfileInfo> profiles)
                {
                    // The callback is looked up only when the result arrives. The handle is
                    // unregistered only if that lookup found a matching callback.
                    HSPProfile.HSPLoadProfilesCB callback = HSPCallbackHandler.GetCallback(handle) as 
                             HSPProfile.HSPLoadProfilesCB;
                    
                    // This list stays empty on failure, so the callback then receives an empty
                    // list together with the error result.
                    List<HSPProfile> profileList = new List<HSPProfile>();
                    HSPResult hspResult = null;

                    if (result.IsSuccess())
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_SUCCESS,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);

                        // HSPProfile entries follow the dictionary's enumeration order, which need
                        // not match the order of memberNos.
                        foreach (KeyValuePair<long, ProfileInfo> entry in profiles)
                        {
                            _profileList.Add(entry.Value);
                            // IndexOf uses reference equality for ProfileInfo unless Equals is
                            // overridden. With the Add just before it, this yields the new last
                            // index.
                            profileList.Add(new HSPProfile(_profileList.IndexOf(entry.Value)));
                        }
                    }
                    else if (result.Code == OrangeException.ERROR_INVALID_SDK_STATE)
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_FAIL_INVALID_STATE,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }
                    else if (result.Code == OrangeException.ERROR_LOGIN_RESPONSE)
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, result.DetailCode,
                                                  HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }
                    else if (result.Code == OrangeException.ERROR_CLIENT_CALL_THREAD)
                    {
                        // Only LoadProfile maps ERROR_CLIENT_CALL_THREAD to
                        // FAIL_ILLEGAL_THREAD_CALL. In the other methods that code falls through
                        // to FAIL_INTERNAL_PROBLEM.
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_FAIL_ILLEGAL_THREAD_CALL,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }
                    else
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_FAIL_INTERNAL_PROBLEM,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }

                    // If no callback matches the handle, the profiles are still appended, but no
                    // one receives their indexes and the handle stays registered.
                    if (callback != null)
                    {
                        callback.OnProfilesLoad(profileList, hspResult);
                        HSPCallbackHandler.UnregisterCallback(handle);
                    }
                }
            );
        }

        /// <summary>
        /// profileNum is an index returned by LoadProfile or LoadMyProfile, and its member number
        /// selects whose details are fetched. For example, index 2 fetches details for the third
        /// profile ever loaded.
        /// </summary>
        public void LoadDetailProfile(int profileNum, int handle)
        {
            // Out-of-range indexes return without a call, so the registered callback is never
            // invoked.
            if (_profileList.Count > profileNum)
            {
                Orange.DetailProfile(_profileList[profileNum].MemberNo,
                    delegate(OrangeResult result, DetailProfileInfo profile) {

                        HSPProfile.HSPLoadDetailedProfileCB callback = HSPCallbackHandler.GetCallback(handle) as 
                                 HSPProfile.HSPLoadDetailedProfileCB;
                        HSPResult hspResult = null;

                        if (result.IsSuccess())
                        {
                            hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_SUCCESS,
                            HSPResult.HSPRESULT_SUCCESS, result.Message);

                            // A profile is appended on each success, so details fetched twice for
                            // the same member take up two indexes.
                            _detailProfileList.Add(profile);
                        }
                        else if (result.Code == OrangeException.ERROR_INVALID_SDK_STATE)
                        {
                            hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_FAIL_INVALID_STATE,
                            HSPResult.HSPRESULT_SUCCESS, result.Message);
                        }
                        else if (result.Code == OrangeException.ERROR_LOGIN_RESPONSE)
                        {
                            hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, result.DetailCode,
                                                      HSPResult.HSPRESULT_SUCCESS, result.Message);
                        }
                        else
                        {
                            hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_FAIL_INTERNAL_PROBLEM,
                            HSPResult.HSPRESULT_SUCCESS, result.Message);
                        }

                        if (callback != null)
                        {
                            // If loading failed, the profile is not in the list, so IndexOf gives
                            // -1 and that index reaches the callback.
                            callback.OnDetailedProfileLoad(new HSPDetailedProfile(_detailProfileList.IndexOf(profile)), hspResult);
                            HSPCallbackHandler.UnregisterCallback(handle);
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Requests only the current member. Unlike LoadProfile, it takes the callback directly and
        /// never touches HSPCallbackHandler.
        /// </summary>
        public void LoadMyProfile(HSPMyProfile.HSPLoadMyProfileCB callback)
        {
            List<long> list = new List<long>();
            // Orange.MemberNo is read when the request starts, so the member requested is the one
            // logged in at that moment.
            list.Add(Orange.MemberNo);
            Orange.Profile(list, 
                delegate(OrangeResult result, Dictionary<long, ProfileInfo> profiles)
                {
                    HSPResult hspResult = null;
                    // The index stays 0 on failure, so it points at whatever profile was first
                    // loaded, if any.
                    int myProfileNum = 0;
                    
                    if (result.IsSuccess())
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_SUCCESS,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);

                        foreach (KeyValuePair<long, ProfileInfo> entry in profiles)
                        {
                            _profileList.Add(entry.Value);
                            // With one requested member the loop normally runs once. If it ran
                            // more often, the last appended index would be the one reported.
                            myProfileNum = _profileList.IndexOf(entry.Value);
                        }
                    }
                    else if (result.Code == OrangeException.ERROR_INVALID_SDK_STATE)
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_FAIL_INVALID_STATE,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }
                    else if (result.Code == OrangeException.ERROR_LOGIN_RESPONSE)
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, result.DetailCode,
                                                  HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }
                    else
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_FAIL_INTERNAL_PROBLEM,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }

                    // With a null callback the profile is still appended to the list, but its
                    // index is not passed to anyone.
                    if (callback != null)
                    {
                        callback.OnMyProfileLoad(new HSPMyProfile(myProfileNum), hspResult); 
                    }
                }
            );
        }

        /// <summary>
        /// Reads a summary field for an index returned by LoadProfile or LoadMyProfile. The other
        /// summary getters below follow the same bound check.
        /// </summary>
        public long GetMemberNo(int index)
        {
            // Only the upper bound is checked, so a negative index throws.
            if (_profileList.Count > index)
            {
                return _profileList[index].MemberNo;
            }
            // -1 marks an index that is out of range.
            return -1;
        }

        public string GetNickname(int index)
        {
            if (_profileList.Count > index)
            {
                return _profileList[index].Nickname;
            }
            return null;
        }

        /// <summary>
        /// isThumbnail chooses between the two URLs stored in ProfileInfo.
        /// </summary>
        public string GetProfileImageURL(int index, bool isThumbnail)
        {
            if (_profileList.Count > index)
            {
                if (isThumbnail)
                {
                    return _profileList[index].ThumbnailURL;
                }
                else
                {
                    return _profileList[index].PhotoURL;
                }
            }
            return null;
        }

        /// <summary>
        /// Orange's string is returned as it is; no date parsing happens here.
        /// </summary>
        public string GetLastLoginDate(int index)
        {
            if (_profileList.Count > index)
            {
                return _profileList[index].LastLoggedInTime;
            }
            return null;
        }


        public int GetAge(int index)
        {
            // This indexes the detailed list, not _profileList, so the index must come from
            // LoadDetailProfile.
            if (_detailProfileList.Count > index)
            {
                return _detailProfileList[index].Age;
            }
            return -1;
        }

        /// <summary>
        /// Converts Orange's gender to the HSP enum and returns it as an int; for example, FEMALE
        /// yields (int)HSP_GENDER_FEMALE.
        /// </summary>
        public int GetGender(int index)
        {
            if (_detailProfileList.Count > index)
            {
                switch (_detailProfileList[index].Gender)
                {
                    case GenderType.MALE:
                        return (int) HSPDetailedProfile.HSPGender.HSP_GENDER_MALE;
                    case GenderType.FEMALE:
                        return (int) HSPDetailedProfile.HSPGender.HSP_GENDER_FEMALE;
                }
                // Any gender other than male or female is reported as not available.
                return (int) HSPDetailedProfile.HSPGender.HSP_GENDER_NOT_AVAILABLE;
            }
            // An index past the end gives the same value as an unknown gender.
            return (int) HSPDetailedProfile.HSPGender.HSP_GENDER_NOT_AVAILABLE;
        }


        /// <summary>
        /// The value read here is the status message that ReportTodayWords sends.
        /// </summary>
        public string GetTodayWords(int index)
        {
            if (_detailProfileList.Count > index)
            {
                return _detailProfileList[index].StatusMessage;
            }
            return null;
        }

        /// <summary>
        /// Each Report method follows one pattern: send the change to Orange, look up the handle's
        /// callback when the reply arrives, map the code under the profile function, call OnReport,
        /// and unregister the handle.
        /// </summary>
        public void ReportNickname(string nickname, int handle)
        {
            Orange.ModifyNickname(nickname,
                delegate(OrangeResult result)
                {
                    HSPMyProfile.HSPReportNicknameCB callback = HSPCallbackHandler.GetCallback(handle) as 
                                                                HSPMyProfile.HSPReportNicknameCB;

                    HSPResult hspResult = null;                
                    if (result.IsSuccess())
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_SUCCESS,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }
                    else if (result.Code == OrangeException.ERROR_INVALID_SDK_STATE)
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_FAIL_INVALID_STATE,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }
                    else if (result.Code == OrangeException.ERROR_LOGIN_RESPONSE)
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, result.DetailCode,
                                                  HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }
                    else
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_FAIL_INTERNAL_PROBLEM,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }

                    // If no callback is registered under the handle, the result is dropped and the
                    // handle is left registered.
                    if (callback != null)
                    {
                        callback.OnReport(hspResult);           
                        HSPCallbackHandler.UnregisterCallback(handle);
                    }
                }
            );
        }

        public void ReportBirthDate(int year, int month, int day, int handle)
        {
            // Month and day are zero-padded: 1990, 3, 5 becomes "19900305".
            string date = string.Format("{0}{1:D2}{2:D2}", year, month, day);
            // The year is not padded, so year 990 with March 5 gives "9900305", which is seven
            // characters.
            Orange.ModifyAge(date,
                delegate(OrangeResult result)
                {
                    HSPMyProfile.HSPReportBirthDateCB callback = HSPCallbackHandler.GetCallback(handle) as 
                                                                HSPMyProfile.HSPReportBirthDateCB;

                    HSPResult hspResult = null;                
                    if (result.IsSuccess())
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_SUCCESS,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }
                    else if (result.Code == OrangeException.ERROR_INVALID_SDK_STATE)
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_FAIL_INVALID_STATE,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }
                    else if (result.Code == OrangeException.ERROR_LOGIN_RESPONSE)
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, result.DetailCode,
                                                  HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }
                    else
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_FAIL_INTERNAL_PROBLEM,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }

                    if (callback != null)
                    {
                        callback.OnReport(hspResult);           
                        HSPCallbackHandler.UnregisterCallback(handle);
                    }
                }
            );
        }

        /// <summary>
        /// The enum value arrives from the caller and is mapped to Orange's GenderType before
        /// sending.
        /// </summary>
        public void ReportGender(HSPDetailedProfile.HSPGender gender, int handle)
        {
            // Anything other than male or female is sent as NOT_AVAILABLE.
            GenderType genderType = GenderType.NOT_AVAILABLE;
            switch (gender)
            {
                case HSPDetailedProfile.HSPGender.HSP_GENDER_MALE:
                    genderType = GenderType.MALE;
                    break;
                case HSPDetailedProfile.HSPGender.HSP_GENDER_FEMALE:
                    genderType = GenderType.FEMALE;
                    break;
            }

            // The mapped gender is sent. An already-loaded detailed profile keeps the Gender it
            // had when it was appended.
            Orange.ModifyGender(genderType,
                delegate(OrangeResult result)
                {
                    HSPMyProfile.HSPReportGenderCB callback = HSPCallbackHandler.GetCallback(handle) as 
                                                                HSPMyProfile.HSPReportGenderCB;

                    HSPResult hspResult = null;                
                    if (result.IsSuccess())
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_SUCCESS,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }
                    else if (result.Code == OrangeException.ERROR_INVALID_SDK_STATE)
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_FAIL_INVALID_STATE,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }
                    else if (result.Code == OrangeException.ERROR_LOGIN_RESPONSE)
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, result.DetailCode,
                                                  HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }
                    else
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_FAIL_INTERNAL_PROBLEM,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }

                    if (callback != null)
                    {
                        callback.OnReport(hspResult);           
                        HSPCallbackHandler.UnregisterCallback(handle);
                    }
                }
            );
        }

        /// <summary>
        /// The text is sent as the status message unchanged; GetTodayWords reads it from entries
        /// that LoadDetailProfile appends.
        /// </summary>
        public void ReportTodayWords(string todayWords, int handle)
        {
            Orange.ModifyStatusMessage(todayWords,
                delegate(OrangeResult result)
                {
                    HSPMyProfile.HSPReportTodayWordsCB callback = HSPCallbackHandler.GetCallback(handle) as 
                                                                HSPMyProfile.HSPReportTodayWordsCB;

                    HSPResult hspResult = null;                
                    if (result.IsSuccess())
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_SUCCESS,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }
                    else if (result.Code == OrangeException.ERROR_INVALID_SDK_STATE)
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_FAIL_INVALID_STATE,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }
                    else if (result.Code == OrangeException.ERROR_LOGIN_RESPONSE)
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, result.DetailCode,
                                                  HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }
                    else
                    {
                        hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_FAIL_INTERNAL_PROBLEM,
                        HSPResult.HSPRESULT_SUCCESS, result.Message);
                    }

                    // As in the other Report methods, the handle is unregistered only when a
                    // callback was found and called.
                    if (callback != null)
                    {
                        callback.OnReport(hspResult);           
                        HSPCallbackHandler.UnregisterCallback(handle);
                    }
                }
            );
        }
    }
}
