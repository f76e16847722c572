/*
 * Holds fixed display strings for the title screen, the opening and closing story text, menus,
 * option labels and values, result screens and short labels. Each is a public constant whose name
 * carries a four-digit number, and the numbers skip values, so they are not positions in any
 * sequence. Labels that end in a colon and space leave room for a value joined after them.
 */
using Microsoft.Xna.Framework;

namespace Ninja_Desktop
{
    /// <summary>
    /// Holds only constants; the class is not static, though nothing here needs an instance.
    /// </summary>
    public class Texts
    {
        public const string str_0000 = "PRESS FIRE";
        public const string str_0002 = "#2019 SAMPLE GAMES";
        public const string str_0003 = "0.9";
        public const string str_0016 = "PRESENTS";
        public const string str_0017 = "SHINOBI NO DOKUTSU - ";
        public const string str_0030 = "PLAY";
        /// <summary>
        /// Repeated as str_0100; the two are separate constants.
        /// </summary>
        public const string str_0034 = "OPTIONS";
        /// <summary>
        /// str_0098 holds the same text; changing one leaves the other as it is.
        /// </summary>
        public const string str_0035 = "QUIT";
        public const string str_0036 = "CONTINUE";
        public const string str_0037 = "NEW GAME";
        /// <summary>
        /// Repeated as str_0171, again as a separate constant.
        /// </summary>
        public const string str_0038 = "TRAINING";
        /// <summary>
        /// The story lines are separate constants; most end with a trailing space and some do not,
        /// so any code that measures or centres them counts that space.
        /// </summary>
        public const string str_0040 = "IGA VILLAGE MASTER:";
        public const string str_0041 = "YOU NOW MASTER THE ART AND SKILLS OF ";
        public const string str_0042 = "SHINOBI-NO-JUTSU. THE TIME HAS COME FOR ";
        public const string str_0043 = "YOUR LAST SPECIAL TRAINING TO BECOME ";
        public const string str_0044 = "A JONIN OF IGA CLAN...";
        public const string str_0045 = "ENTER THE SECRET CAVE'S ENTRANCE AND ";
        public const string str_0046 = "GOES THROUGH EACH DEADLY ROOM. YOU WILL ";
        public const string str_0047 = "FACE YOUR OWN SHADOWS AMONG MANY TRAPS ";
        public const string str_0048 = "THAT AWAIT YOU. NOW GO HANZO.";
        /// <summary>
        /// Closing text split the same way, with trailing spaces only on the middle two lines.
        /// </summary>
        public const string str_0049 = "CONGRATULATIONS HANZO, YOU'VE LEARNED BY";
        public const string str_0050 = "YOURSELF THE ONLY LESSON A MASTER CANNOT ";
        public const string str_0051 = "TEACH. YOU'VE MASTERED THE NINJUTSU'S ";
        public const string str_0052 = "DARKEST PATH AND BECAME A TRUE WARRIOR!";
        public const string str_0061 = "GAMEPADS/ARROWS+C+X+ENTER+ESC";
        public const string str_0070 = "YOU SUCCEED";
        public const string str_0071 = "SCORE: ";
        public const string str_0072 = "TIME: ";
        public const string str_0073 = ":"; // time colon
        /// <summary>
        /// Two two-digit fields and one three-digit field separated by colons.
        /// </summary>
        public const string str_0074 = "59:59:999";
        public const string str_0075 = "00%"; // percent max
        public const string str_0076 = "TRAINING TOTAL: ";
        public const string str_0077 = "TOTAL TIME: ";
        public const string str_0078 = "TOTAL TORCHES: ";
        public const string str_0079 = "TOTAL DEATHS: ";
        public const string str_0080 = "BEST: ";
        public const string str_0081 = "  "; // double blank
        public const string str_0082 = "%"; // percent one
        public const string str_0083 = " DEATHS";
        public const string str_0095 = "GAME PAUSED";
        public const string str_0096 = "RESUME";
        public const string str_0097 = "RESTART";
        public const string str_0098 = "QUIT";
        public const string str_0100 = "OPTIONS";
        /// <summary>
        /// Each option label ends in a colon and a space, so a value written after it stays apart.
        /// </summary>
        public const string str_0101 = "ARCADE MODE: ";
        public const string str_0102 = "RESOLUTION: ";
        public const string str_0103 = "FULLSCREEN: ";
        public const string str_0104 = "BORDERLESS: ";
        public const string str_0105 = "FILTER: ";
        public const string str_0106 = "BRIGHTNESS: ";
        public const string str_0107 = "ROTATION: ";
        public const string str_0108 = "SHOW FPS: ";
        public const string str_0109 = "VOLUME MUSIC: ";
        public const string str_0110 = "VOLUME SOUNDS: ";
        public const string str_0111 = "DEMO SOUNDS: ";
        public const string str_0114 = "RESET SCORES";
        public const string str_0115 = "BACK";
        public const string str_0116 = "SCANLINES: ";
        public const string str_0120 = "EASY";
        public const string str_0121 = "HARD";
        public const string str_0122 = "KAIJU";
        /// <summary>
        /// Resolution values, written width first with an asterisk between the two numbers.
        /// </summary>
        public const string str_0124 = "1280*720";
        public const string str_0125 = "1024*768";
        public const string str_0126 = "1680*1050";
        public const string str_0127 = "1920*1080";
        public const string str_0128 = "2560*1440";
        public const string str_0129 = "3840*2160";
        public const string str_0130 = "YES";
        public const string str_0131 = "NO";
        public const string str_0132 = "CRT";
        public const string str_0133 = "VGA";
        /// <summary>
        /// Six bars of five characters, str_0135 to str_0140 holding 0 to 5 carets in turn, with
        /// dots filling the rest.
        /// </summary>
        public const string str_0135 = ".....";
        public const string str_0136 = "^....";
        public const string str_0137 = "^^...";
        public const string str_0138 = "^^^..";
        public const string str_0139 = "^^^^.";
        public const string str_0140 = "^^^^^";
        /// <summary>
        /// NONE followed by three multiples of 90, written as plain numbers with no degree sign.
        /// </summary>
        public const string str_0146 = "NONE";
        public const string str_0147 = "90";
        public const string str_0148 = "180";
        public const string str_0149 = "270";
        public const string str_0155 = "ARE YOU SURE?";
        public const string str_0156 = "DONE";
        public const string str_0170 = "FULL RUN";
        public const string str_0171 = "TRAINING";
        /// <summary>
        /// Thirty labels, R01 to R30, zero-padded to two digits so each has the same length.
        /// </summary>
        public const string str_0172 = "R01";
        public const string str_0173 = "R02";
        public const string str_0174 = "R03";
        public const string str_0175 = "R04";
        public const string str_0176 = "R05";
        public const string str_0177 = "R06";
        public const string str_0178 = "R07";
        public const string str_0179 = "R08";
        public const string str_0180 = "R09";
        public const string str_0181 = "R10";
        public const string str_0182 = "R11";
        public const string str_0183 = "R12";
        public const string str_0184 = "R13";
        public const string str_0185 = "R14";
        public const string str_0186 = "R15";
        public const string str_0187 = "R16";
        public const string str_0188 = "R17";
        public const string str_0189 = "R18";
        public const string str_0190 = "R19";
        public const string str_0191 = "R20";
        public const string str_0192 = "R21";
        public const string str_0193 = "R22";
        public const string str_0194 = "R23";
        public const string str_0195 = "R24";
        public const string str_0196 = "R25";
        public const string str_0197 = "R26";
        public const string str_0198 = "R27";
        public const string str_0199 = "R28";
        public const string str_0200 = "R29";
        public const string str_0201 = "R30";
        public const string str_0211 = "SLASH TO VALID";
        public const string str_0212 = "JUMP TO BACK";
        public const string str_0273 = "THANK YOU FOR PLAYING";
        public const string str_0274 = "YOU SHOULD TRY HARDER!";
        public const string str_0298 = "WWW.SAMPLEGAMES.EXAMPLE";
        public const string str_0305 = "CONGRATULATIONS";
        public const string str_0306 = "YOU BEAT THE ARCADE DEMO!";
        /// <summary>
        /// Per-player result labels; the P1 and P2 entries use the same wording apart from the
        /// prefix.
        /// </summary>
        public const string str_0307 = "P1 SCORE: ";
        public const string str_0308 = "ENEMIES: ";
        public const string str_0310 = "P1 DEATHS: ";
        public const string str_0311 = "SECRETS: ";
        public const string str_0312 = "P2 SCORE: ";

        public const string str_0313 = "RECORD";
        public const string str_0314 = "P2 DEATHS: ";
    }
}
