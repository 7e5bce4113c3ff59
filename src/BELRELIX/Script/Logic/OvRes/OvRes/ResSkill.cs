/*
 * Skill row holding five tiers (White, Green, Blue, Purp and MAX), each with Duration, Interval,
 * RecoveryRate, TriggerRate and value doubles, plus six description buffers, szIconID and szName.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResSkill : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public double dBlueDuration;
        public double dBlueInterval;
        public double dBlueRecoveryRate;
        public double dBlueTriggerRate;
        public double dBlueVal;
        public double dGreenDuration;
        public double dGreenInterval;
        public double dGreenRecoveryRate;
        public double dGreenTriggerRate;
        public double dGreenVal;
        public double dMAXDuration;
        public double dMAXInterval;
        public double dMAXRecoveryRate;
        public double dMAXTriggerRate;
        /// <summary>
        /// The value fields are dBlueVal, dGreenVal, dWhiteVal, dPurpleVal and dMaxVal, so the Purp
        /// and MAX tiers spell their value field differently from their other four fields; search
        /// for both spellings.
        /// </summary>
        public double dMaxVal;
        public double dPurpDuration;
        public double dPurpInterval;
        public double dPurpRecoveryRate;
        public double dPurpTriggerRate;
        public double dPurpleVal;
        public double dWhiteDuration;
        public double dWhiteInterval;
        public double dWhiteRecoveryRate;
        public double dWhiteTriggerRate;
        public double dWhiteVal;
        public int iSkillID;
        public byte[] szDesc = new byte[64];
        public byte[] szDesc1 = new byte[64];
        public byte[] szDesc2 = new byte[64];
        public byte[] szDesc3 = new byte[64];
        public byte[] szDesc4 = new byte[64];
        public byte[] szDesc5 = new byte[64];
        public byte[] szIconID = new byte[64];
        public byte[] szName = new byte[64];
    }
}
