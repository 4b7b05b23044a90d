using UnityEngine;
using EvleVio;

/// <summary>
/// Define um contrato que devem ser seguido pela classes de serviço ao EvleVio
/// </summary>
public interface IEvleVioService {

    void UserRegister(string nome, string nickname, string email, string senha, bool email_optin);
    void UserLogin(string email, string senha);
    void UserForgotPass(string email);
    void UserEdit(string nome, string nickname, string email, bool email_optin, string senha, string senhaAntiga);
    
    void UserInfoByIMEI();
    void UserInfo();
    void UserLogout();
    
    void BuyCoins(string coinsType);
    void ExpendCoins(BillingItem billingItem);

}
