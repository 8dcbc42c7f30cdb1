/*
 * User-side inn reward model with no members beyond those of UserModel.
 */
using ObreBex;

public class UserInnReward : UserModel
{

}
