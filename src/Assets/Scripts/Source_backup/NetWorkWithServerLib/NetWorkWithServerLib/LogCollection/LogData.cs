/*
 * Plain records for client analytics logs, one class per log table. Each GetProtocolString builds
 * a line made of the table name, a bar, and then selected fields appended one by one through
 * Helper.JointLogItem. The order of those calls fixes the field order in the line. Most records
 * hold many more fields than they emit, so a filled field appears in the output only if it is
 * appended there.
 */
namespace LogCollection
{
    //注册日志
    public class RegisterLog
    {
        //注册登录日志表
        public int platform_register_log_id;
        //用户id
        public string user_id;
        //用户名
        public string user_name;
        //区服id
        public int game_zone_id;
        //来源 idfa新增设备：0：APP STORE（itunes） 1：推广渠道 9评论区 10：IDFA Fraud
        public int source;
        //用户类型1：ios设备用户 2：android 3：华为 9：GooglePlay 99：其他
        public int user_type;
        //账号类型 0：苹果Game Center 1：facebook 2：googleplus 3：GuestUser 4：Email 5：QQ 6：Weixin 7：微博
        public int account_type;
        //用户渠道
        public int user_channel;
        //广告渠道
        public int adv_channel;
        //邮箱
        public string email;
        //第三方id
        public string third_party_id;
        //国家
        public string country;
        //ip地址
        public int ip_address;
        //注册状态 1：不成功 2：成功
        public int status;
        //上报时间
        public string count_time;
        //登录网络 0：当前为正在使用wifi 1：当前为数据流量
        public string network;
        //设备型号 iPhone7,2 Huawei Mate20
        public string model;
        //OS +网络 apple 4.2.2 android
        public string operator_os;
        //设备号 IOS（在Unity 上面叫FRG）Android（当updateId和MCC相同时上报序列号否则上报domain_id）
        public string device_no;
        //下载渠道
        public int app_id;
        //设备 ios或android
        public string device;

        public RegisterLog()
        {
        }

        /// <summary>
        /// Emits only four fields: user_id, user_name, game_zone_id and count_time. Source, device
        /// data and the other fields are not written.
        /// </summary>
        public string GetProtocolString()
        {
            // Starts empty so that JointLogItem's ref argument builds up every appended item.
            string strContent = string.Empty;
            Helper.JointLogItem(ref strContent, user_id);
            Helper.JointLogItem(ref strContent, user_name);
            Helper.JointLogItem(ref strContent, game_zone_id);
            Helper.JointLogItem(ref strContent, count_time);
            // The table name is joined to the fields with a single bar character.
            return "t_l_register_log" + "|" + strContent;
        }
    }

    //登录日志
    public class LoginLog
    {
        public int game_login_log_id;//游戏登录日志id
        public string user_id;//用户id
        public int source;//来源
        public int user_type;//用户类型
        public int account_type;//账号类型
        public int user_channel;//用户渠道
        public int adv_channel;//广告渠道
        public string country;//国家
        /// <summary>
        /// The address is stored as an int, not as dotted text.
        /// </summary>
        public int ip_address;//ip地址
        /// <summary>
        /// Here network is an int, whereas in RegisterLog it is a string.
        /// </summary>
        public int network;//登录网络
        public string model;//设备型号
        public string operator_os;// os +网络
        public string device_no;//设备号
        public int app_id;//下载渠道
        /// <summary>
        /// game_zone_id is a string here but an int in RegisterLog; JointLogItem receives both
        /// types.
        /// </summary>
        public string game_zone_id;//区服id
        public string count_time;//上报时间
        public bool first_login;//更新设备否则角色信息可能为空
        public string role_id;// 角色id
        public string level;//角色当前等级
        public string version;//游戏资源版本号

        public LoginLog()
        {
        }

        /// <summary>
        /// Emits user_id, game_zone_id, count_time and the first_login flag; role, level and
        /// version are not written.
        /// </summary>
        public string GetProtocolString()
        {
            string strContent = string.Empty;
            Helper.JointLogItem(ref strContent, user_id);
            Helper.JointLogItem(ref strContent, game_zone_id);
            Helper.JointLogItem(ref strContent, count_time);
            Helper.JointLogItem(ref strContent, first_login);
            return "t_l_game_login_log" + "|" + strContent;
        }
    }

    //充值订单日志
    public class OrderInfo
    {
        public int order_id;//订单号 充值日志
        public string user_id;//用户id
        public string transaction_id;
        public string game_order_id;
        public string game_zone_id;
        public int source;
        public int channel;
        public int charging_type;
        public int app_id;
        public int product_id;
        public string currency;
        /// <summary>
        /// decimal keeps the paid amount exact, without binary floating-point rounding.
        /// </summary>
        public decimal amount;//金额
        public int status;//状态 1：未处理 2：成功 3：失败 4:返回日志
        public int error_code;//错误码 成功时为200 其余见错误码表
        public int post_game_server;//是否已通知游戏服务器充值成功 0 未通知 1 已通知
        public int ip_address;
        public string country;//国家
        public int pay_info_id;//支付方式id
        public string create_time;//创建时间
        public string modify_time;//修改时间
        public string client_time;//客户端时间
        public int card_code;

        public OrderInfo()
        {
        }

        /// <summary>
        /// Nine fields are emitted, starting with order_id; transaction, product and error data are
        /// left out.
        /// </summary>
        public string GetProtocolString()
        {
            string strContent = string.Empty;
            Helper.JointLogItem(ref strContent, order_id);
            Helper.JointLogItem(ref strContent, user_id);
            Helper.JointLogItem(ref strContent, game_zone_id);
            Helper.JointLogItem(ref strContent, currency);
            Helper.JointLogItem(ref strContent, amount);
            Helper.JointLogItem(ref strContent, status);
            Helper.JointLogItem(ref strContent, pay_info_id);
            Helper.JointLogItem(ref strContent, create_time);
            Helper.JointLogItem(ref strContent, modify_time);
            return "t_p_order_info" + "|" + strContent;
        }
    }

    //战力日志
    public class FightCapacity
    {
        public string userID;
        public string roleID;
        public string time;
        public string value;
        public FightCapacity()
        {
        }

        /// <summary>
        /// Only userID and value are emitted; roleID and time are stored but not written.
        /// </summary>
        public string GetProtocolString()
        {
            string strContent = string.Empty;
            Helper.JointLogItem(ref strContent, userID);
            Helper.JointLogItem(ref strContent, value);
            return "t_l_role_fight_value_log" + "|" + strContent;
        }
    }

    //首次开启
    public class FirstSetUp
    {
        public string time;
        public string device;
        public string imei;
        public string os_version;
        public string os_type;
        public string channel;

        public FirstSetUp()
        {
        }

        /// <summary>
        /// All six fields are emitted, in declaration order.
        /// </summary>
        public string GetProtocolString()
        {
            string strContent = string.Empty;
            Helper.JointLogItem(ref strContent, time);
            Helper.JointLogItem(ref strContent, device);
            Helper.JointLogItem(ref strContent, imei);
            Helper.JointLogItem(ref strContent, os_version);
            Helper.JointLogItem(ref strContent, os_type);
            Helper.JointLogItem(ref strContent, channel);
            return "t_l_first_start_log" + "|" + strContent;
        }
    }
}
