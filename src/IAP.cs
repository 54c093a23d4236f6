using UnityEngine;

/// <summary>
/// Platform channel SDK wrapper for login, payment and exit.
/// </summary>
public interface IAP
{
    /// <summary>
    /// 初始化SDK
    /// </summary>
    void Init();
    /// <summary>
    /// 判断是否已登录
    /// </summary>
    /// <returns></returns>
    bool HasLogin();
    /// <summary>
    /// 登录
    /// </summary>
    void Login(ExecuteAction onLogin);
    /// <summary>
    /// 切换用户
    /// </summary>
    void SwitchUser();
    /// <summary>
    /// 渠道
    /// </summary>
    string Channel();
    /// <summary>
    /// 支付
    /// </summary>
    void Pay(int iapIndex, ExecuteAction success, ExecuteAction failOrCancel);
    /// <summary>
    /// 是否有更多游戏
    /// </summary>
    /// <returns></returns>
    bool HasMoreGame();
    /// <summary>
    /// 更多游戏
    /// </summary>
    void MoreGame();
    /// <summary>
    /// 是否有退出游戏
    /// </summary>
    /// <returns></returns>
    bool HasExit();
    /// <summary>
    /// 退出游戏
    /// </summary>
    void ExitApp();

    /// <summary>
    /// 是否有音效设置
    /// </summary>
    /// <returns></returns>
    bool HasMusicSetup();
    /// <summary>
    /// 获取音效设置
    /// </summary>
    /// <returns></returns>
    bool GetMusicSetup();

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    void OnEnable();

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    void OnDisable();
}
