using System;
using System.Collections.Generic;
using System.IO;
using EVDANO.Hsp;
using UnityEngine;
using Xunit;

namespace MilaLia.Tests
{
    /// <summary>The HSP layer: sign-in, transfer, configuration and the native codec.</summary>
    [Collection("Engine")]
    public class HspTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own folder under the
        /// temp path, and Dispose deletes it recursively.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "hsp_tests_" + Guid.NewGuid().ToString("N"));

        private class LoginCB : HSPCore.HSPLoginCB
        {
            public HSPResult Result;
            public void OnLogin(HSPResult result, bool isPlayable) { Result = result; }
        }

        public HspTests()
        {
            Directory.CreateDirectory(m_dir);
            // Points the engine's data folder at this test's folder before HSP is created.
            Application.persistentDataPath = m_dir;
            // Started as the splash scene starts it; a login earlier in the run is ended.
            HSPConfiguration.LaunchingZone = HSPLaunchingZoneType.ALPHA_JP;
            HSPUnityPlugin.ObjectName = "HspTests";
            Assert.True(HSPCore.CreateInstance(0, "YOUR_GAME_ID", "1.0.0"));
            // Logging out with no callback makes every test start offline. The guest-login test
            // asserts that state before it logs in.
            HSPCore.GetInstance().Logout(null);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void GuestLoginThroughTheBridgeLeavesMemberTicketAndOnlineStateInHSPCore()
        {
            HSPCore core = HSPCore.GetInstance();
            Assert.NotEqual(HSPCore.HSPState.HSP_STATE_ONLINE, core.GetState());
            LoginCB cb = new LoginCB();
            core.Login(HSPCore.HSPOAuthProviderType.GUEST, cb);
            Assert.True(cb.Result.IsSuccess());
            Assert.Equal(HSPCore.HSPState.HSP_STATE_ONLINE, core.GetState());
            Assert.True(HSPCore.IsLoggedIn);
            Assert.True(core.GetMemberNo() > 0);
            Assert.False(string.IsNullOrEmpty(core.GetTicket()));

            // The member number stays on this machine; each login has a new ticket.
            long memberNo = core.GetMemberNo();
            string ticket = core.GetTicket();
            // This is a second login through the other overload. Only the member number and the
            // ticket are compared after it.
            core.Login(false, cb);
            Assert.Equal(memberNo, core.GetMemberNo());
            Assert.NotEqual(ticket, core.GetTicket());
        }

        [Fact]
        public void AnIssuedCodeTransfersToItsMemberAndAnInventedOrEmptyOneIsRefused()
        {
            NAHsp.Login(false);
            string member = NAHsp.GetMemberNo();
            NAHsp.DispCode();
            Assert.True(NAHsp.DispKeySuccess());
            string code = NAHsp.DispKey();
            // An issued code is one to eight ASCII letters or digits.
            Assert.Matches("^[A-Za-z0-9]{1,8}$", code);

            // An empty code and an eight-character code that was never issued must both fail, with
            // the same message.
            foreach (string invented in new[] { string.Empty, "AB12cd34" })
            {
                NAHsp.TransferKey(invented);
                Assert.False(NAHsp.TransferKeySuccess());
                Assert.Equal("無効な引継ぎコードです。", NAHsp.TransferKeyResult());
            }

            NAHsp.TransferKey(code);
            Assert.True(NAHsp.TransferKeySuccess());
            NAHsp.Login(false);
            Assert.True(NAHsp.LoginSuccessFlg(false));
            Assert.Equal(member, NAHsp.GetMemberNo());
            // Clears the static IS_CHANGED_ID flag so that later tests in the "Engine" collection
            // start with it false.
            NAHsp.IS_CHANGED_ID = false;
        }

        [Fact]
        public void CreateInstanceWithoutAnObjectNameFailsAndALaterCallInitializes()
        {
            // Clears the private static singleton by reflection, so CreateInstance starts from
            // scratch. If HSPCore has no static field named "instance", GetField returns null and
            // this line throws.
            typeof(HSPCore).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            HSPUnityPlugin.ObjectName = string.Empty;
            // GameId is nulled so the last assertion shows that the successful call sets it.
            HSPUnityPlugin.GameId = null;
            // With an empty ObjectName, creation is refused and returns false.
            Assert.False(HSPCore.CreateInstance(0, "YOUR_GAME_ID", "1.0.0"));
            HSPUnityPlugin.ObjectName = "HspTests";
            Assert.True(HSPCore.CreateInstance(0, "YOUR_GAME_ID", "1.0.0"));
            Assert.Equal("YOUR_GAME_ID", HSPUnityPlugin.GameId);
        }

        [Fact]
        public void ProfileTakesAZeroPaddedBirthDateAndAFailedLoadGivesNoSno()
        {
            NAHsp.Login(false);
            // Month and day are padded to two digits, so 1990, 3, 5 gives "19900305". Registering
            // a null callback yields handle -1.
            HspProfileImpl.Instance.ReportBirthDate(1990, 3, 5, HSPCallbackHandler.RegisterCallback(null));
            Assert.Equal("19900305", Hanoi.Orange.PlayerProfile(Hanoi.PlayerInfoType.BIRTH));

            NAHsp.Profile();
            Assert.Equal(NAHsp.GetMemberNo(), NAHsp.Sno());
            // A failed profile load with a null profile clears Sno to the empty string.
            new NAHspCallBack.LoadMyProfileCB().OnMyProfileLoad(null, new HSPResult(HSPResult.HSPRESULT_FUNCTION_HSPSVCPROFILE, HSPResult.HSPRESULT_FAIL_INTERNAL_PROBLEM, 0, "failed"));
            Assert.Equal(string.Empty, NAHsp.Sno());
            // Clears the static IS_HSP flag for the tests that run after this one.
            NAHsp.IS_HSP = false;
        }

        [Fact]
        public void ProductValidationThatTheStoreRefusesEndsInFailure()
        {
            NAHspPaymentController.Initialize();
            // The request itself is accepted and returns true; the store's refusal shows only in
            // the validation state.
            Assert.True(NAHspPaymentController.RequestProductValidation(new[] { "gold_100" }));
            Assert.Equal(NAHspPaymentController.emValidationState.Failure, NAHspPaymentController.GetValidationState());
        }

        [Fact]
        public void ConfigurationKeepsZoneAndLogLevelStringsAndTheEditorSideRefusesARealZone()
        {
            HSPConfiguration.LogLevel = HSPLogLevelType.MIDDLE;
            // The log level is stored through the native bridge as its name.
            Assert.Equal("MIDDLE", HspNativeBridge.ConfigGet<string>(HspConfigContract.LogLevel));
            Assert.Equal(HSPLogLevelType.MIDDLE, HSPConfiguration.LogLevel);
            // KAKAOGAME is stored as "REAL-TOAST" and reads back as REAL_TOAST, so a read can
            // differ from the value written.
            HSPConfiguration.LaunchingZone = HSPLaunchingZoneType.KAKAOGAME;
            Assert.Equal("REAL-TOAST", HspNativeBridge.ConfigGet<string>(HspConfigContract.LaunchingZone));
            Assert.Equal(HSPLaunchingZoneType.REAL_TOAST, HSPConfiguration.LaunchingZone);

            HSPConfiguration.LaunchingZone = HSPLaunchingZoneType.REAL_JP;
            Assert.Equal("REAL-JP", HspNativeBridge.ConfigGet<string>(HspConfigContract.LaunchingZone));
            // With a REAL zone, Init on the editor side returns false.
            Assert.False(HspCoreImpl.Instance.Init(0, "YOUR_GAME_ID", "1.0.0"));
            // Restores the ALPHA_JP zone that the constructor sets, for the tests that follow.
            HSPConfiguration.LaunchingZone = HSPLaunchingZoneType.ALPHA_JP;
        }

        [Fact]
        public void CallbackHandlesCountUpAndAnUnregisteredOrNullOneFindsNothing()
        {
            int a = HSPCallbackHandler.RegisterCallback("a");
            int b = HSPCallbackHandler.RegisterCallback("b");
            // Handles are consecutive integers.
            Assert.Equal(a + 1, b);
            // A null callback gets -1 instead of a handle.
            Assert.Equal(-1, HSPCallbackHandler.RegisterCallback(null));
            Assert.Equal("b", HSPCallbackHandler.GetCallback(b));
            HSPCallbackHandler.UnregisterCallback(b);
            // Unregistering the same handle twice must not throw.
            HSPCallbackHandler.UnregisterCallback(b);
            Assert.Null(HSPCallbackHandler.GetCallback(b));
            Assert.Equal("a", HSPCallbackHandler.GetCallback(a));
        }

        [Fact]
        public void NativeMessageReadsBackEachKindListsAndDictionariesInOrder()
        {
            // Values are read back in the order they were written. A list is read as its count and
            // then its elements; a dictionary as its pair count and then each key and value.
            // Strings that contain '$' must come back whole.
            string s = NativePluginUtil.StringBuilder.MakeMessage(7, 8L, 1.5, true, "a$b",
                new List<long> { 1, 2 }, new Dictionary<string, string> { { "k", "v$" } });
            Assert.Equal(7, NativePluginUtil.StringBuilder.GetIntValue(ref s));
            Assert.Equal(8L, NativePluginUtil.StringBuilder.GetLongValue(ref s));
            Assert.Equal(1.5, NativePluginUtil.StringBuilder.GetDoubleValue(ref s));
            Assert.True(NativePluginUtil.StringBuilder.GetBoolValue(ref s));
            Assert.Equal("a$b", NativePluginUtil.StringBuilder.GetStringValue(ref s));
            // The list count 2, then its two elements.
            Assert.Equal(2, NativePluginUtil.StringBuilder.GetIntValue(ref s));
            Assert.Equal(1L, NativePluginUtil.StringBuilder.GetLongValue(ref s));
            Assert.Equal(2L, NativePluginUtil.StringBuilder.GetLongValue(ref s));
            // The dictionary's pair count 1, then its key and its value.
            Assert.Equal(1, NativePluginUtil.StringBuilder.GetIntValue(ref s));
            Assert.Equal("k", NativePluginUtil.StringBuilder.GetStringValue(ref s));
            Assert.Equal("v$", NativePluginUtil.StringBuilder.GetStringValue(ref s));
            // Each Get removes its field from s, so s is empty once everything is read, and
            // reading past the end gives -1.
            Assert.Equal(string.Empty, s);
            Assert.Equal(-1, NativePluginUtil.StringBuilder.GetIntValue(ref s));
        }
    }
}
