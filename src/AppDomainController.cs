// Start-up service of the app-links domain: AppState runs it; nothing in this build reads what it would track.
public class AppDomainController : GlobalSingletonBehaviour<AppDomainController>
{
}
