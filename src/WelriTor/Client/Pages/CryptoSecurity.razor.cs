using Microsoft.AspNetCore.Components;

namespace WelriTor.Client.Pages
{
    [Route("/security")]
    public partial class CryptoSecurity : ComponentBase
    {
    }

}
