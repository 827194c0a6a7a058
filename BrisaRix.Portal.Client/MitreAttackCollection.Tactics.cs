/*
 * Builds a shortened ATT&CK matrix into Tactics. InitializeTactics calls AddTactic once per tactic
 * and passes it techniques built by NewTechnique. Each technique takes its sub-techniques as (Id,
 * Name, Description) tuples. AddTactic is the only step that touches instance state; NewTechnique
 * is static and only builds objects. The ATT&CK ids are not stored on any object, only inside the
 * reference links that both helpers build from AttackSite, so each id must match the site's
 * numbering for its link to point at the right page.
 */
namespace BrisaRix.Portal.Client
{
    /// <summary>
    /// The MITRE ATT&amp;CK Enterprise matrix in a shortened form: the 14 tactics in matrix order,
    /// a handful of techniques for each and some of their sub-techniques. Reference links are built
    /// from the ATT&amp;CK ids (TA0043, T1595, T1595.001).
    /// </summary>
    public partial class MitreAttackCollection
    {
        /// <summary>
        /// Base of every reference link, with no trailing slash: tactic links append
        /// /tactics/{id}/, technique links /techniques/{id}/ and sub-technique links a further {sub
        /// id}/ after that.
        /// </summary>
        private const string AttackSite = "https://attack.mitre.org";

        /// <summary>
        /// Adds all 14 tactics in the order of the matrix columns, which is not the order of their
        /// ids: TA0043 and TA0042 come first, and TA0011 comes before TA0010. Sorting these calls
        /// by id would reorder the matrix. Tactics.Add is keyed by the tactic name, so every name
        /// passed here must be distinct.
        /// </summary>
        private void InitializeTactics()
        {
            // Worked link example for this call: the tactic link ends in /tactics/TA0043/ and
            // T1595's link ends in /techniques/T1595/. The tuple ("001", ...) gives a
            // sub-technique link ending in /techniques/T1595/001/, which is how the dotted id
            // T1595.001 appears in the path. Sub ids are written without the parent prefix because
            // NewTechnique adds it.
            AddTactic("TA0043", "Reconnaissance", "The adversary is trying to gather information they can use to plan future operations.",
                NewTechnique("T1595", "Active Scanning", "Adversaries probe victim infrastructure over the network to gather information for targeting.",
                    ("001", "Scanning IP Blocks", "Scanning the IP ranges assigned to the victim to find live hosts."),
                    ("002", "Vulnerability Scanning", "Checking hosts and applications for weaknesses that can be exploited."),
                    ("003", "Wordlist Scanning", "Brute-forcing content and names with wordlists to find hidden resources.")),
                NewTechnique("T1592", "Gather Victim Host Information", "Adversaries collect details about the victim's hosts, such as hardware, software and configuration.",
                    ("001", "Hardware", "Learning which devices and hardware the victim uses."),
                    ("002", "Software", "Learning which software and versions run on victim hosts.")),
                NewTechnique("T1589", "Gather Victim Identity Information", "Adversaries collect names, e-mail addresses and credentials of the victim's staff.",
                    ("001", "Credentials", "Finding leaked or reused credentials of victim accounts."),
                    ("002", "Email Addresses", "Harvesting e-mail addresses for phishing and password spraying."),
                    ("003", "Employee Names", "Building a list of staff names to derive accounts and targets.")),
                NewTechnique("T1598", "Phishing for Information", "Adversaries send deceptive messages to trick targets into revealing sensitive information.",
                    ("002", "Spearphishing Attachment", "A crafted attachment asks the target to fill in or return information."),
                    ("003", "Spearphishing Link", "A link leads the target to a page that collects information.")));

            // Sub-technique ids skip numbers, such as 001 and 003 under T1583, because each
            // tuple's Id is the real ATT&CK suffix and not a position, and it goes straight into
            // the link. Renumbering them would point the links at other pages. Names may repeat
            // across techniques, as "Exploits" does under T1587 and T1588, since nothing is keyed
            // by them.
            AddTactic("TA0042", "Resource Development", "The adversary is trying to establish resources they can use to support operations.",
                NewTechnique("T1583", "Acquire Infrastructure", "Adversaries buy, lease or rent infrastructure used during targeting.",
                    ("001", "Domains", "Registering domain names for phishing, malware delivery or command and control."),
                    ("003", "Virtual Private Server", "Renting servers from cloud providers to host operations.")),
                NewTechnique("T1586", "Compromise Accounts", "Adversaries take over existing accounts to use their trust and history.",
                    ("001", "Social Media Accounts", "Hijacking social media profiles to reach targets."),
                    ("002", "Email Accounts", "Hijacking mailboxes to send phishing from a trusted sender.")),
                NewTechnique("T1587", "Develop Capabilities", "Adversaries build their own tools, malware and exploits.",
                    ("001", "Malware", "Writing custom malicious software."),
                    ("004", "Exploits", "Writing code that takes advantage of a vulnerability.")),
                NewTechnique("T1588", "Obtain Capabilities", "Adversaries buy, steal or download tools and exploits instead of building them.",
                    ("002", "Tool", "Obtaining commercial, open-source or free tools for use in operations."),
                    ("005", "Exploits", "Obtaining exploits from public sources or vendors.")));

            // The first three techniques pass no tuples, so NewTechnique gets an empty params
            // array and their SubTechniques is an empty array, not null. Code reading them can
            // iterate without a null check. "Spearphishing Attachment" also appears under T1598;
            // this is harmless because each link uses its parent's id.
            AddTactic("TA0001", "Initial Access", "The adversary is trying to get into your network.",
                NewTechnique("T1189", "Drive-by Compromise", "Adversaries gain access when a user visits a website during normal browsing."),
                NewTechnique("T1190", "Exploit Public-Facing Application", "Adversaries exploit a weakness in an Internet-facing host or program to get in."),
                NewTechnique("T1133", "External Remote Services", "Adversaries use remote services such as VPNs or Citrix to access the internal network."),
                NewTechnique("T1566", "Phishing", "Adversaries send phishing messages to gain access to victim systems.",
                    ("001", "Spearphishing Attachment", "A targeted e-mail carries a malicious file."),
                    ("002", "Spearphishing Link", "A targeted e-mail carries a link to malicious content."),
                    ("003", "Spearphishing via Service", "The message is sent through a third-party service such as social media.")),
                NewTechnique("T1078", "Valid Accounts", "Adversaries sign in with the credentials of existing accounts.",
                    ("001", "Default Accounts", "Using built-in accounts such as guest or administrator."),
                    ("002", "Domain Accounts", "Using accounts managed by Active Directory."),
                    ("003", "Local Accounts", "Using accounts local to a single system.")));

            // T1059's four sub-techniques keep the order given here (001, 003, 004, 006), because
            // Select followed by ToArray preserves the order of the tuples. To show them in
            // another order, reorder the tuples.
            AddTactic("TA0002", "Execution", "The adversary is trying to run malicious code.",
                NewTechnique("T1059", "Command and Scripting Interpreter", "Adversaries run commands and scripts through interpreters present on the system.",
                    ("001", "PowerShell", "Running commands and scripts with Windows PowerShell."),
                    ("003", "Windows Command Shell", "Running commands with cmd.exe."),
                    ("004", "Unix Shell", "Running commands with sh, bash or zsh."),
                    ("006", "Python", "Running Python scripts and commands.")),
                NewTechnique("T1203", "Exploitation for Client Execution", "Adversaries exploit flaws in client software, such as browsers or office programs, to run code."),
                NewTechnique("T1053", "Scheduled Task/Job", "Adversaries use task scheduling to run code at a given time or at start-up.",
                    ("003", "Cron", "Scheduling commands with the Unix cron utility."),
                    ("005", "Scheduled Task", "Scheduling programs with the Windows Task Scheduler.")),
                NewTechnique("T1204", "User Execution", "Adversaries rely on a user opening a link or file to run their code.",
                    ("001", "Malicious Link", "The user clicks a link that leads to code execution."),
                    ("002", "Malicious File", "The user opens a file that runs malicious code.")));

            // A technique with a single tuple, such as T1098 with 004, still gets a SubTechniques
            // array, here of one element, whose link ends in /techniques/T1098/004/.
            AddTactic("TA0003", "Persistence", "The adversary is trying to maintain their foothold.",
                NewTechnique("T1098", "Account Manipulation", "Adversaries change accounts to keep access to victim systems.",
                    ("004", "SSH Authorized Keys", "Adding keys to authorized_keys to log in over SSH later.")),
                NewTechnique("T1547", "Boot or Logon Autostart Execution", "Adversaries configure programs to run automatically at boot or logon.",
                    ("001", "Registry Run Keys / Startup Folder", "Adding a program to Run keys or the startup folder.")),
                NewTechnique("T1136", "Create Account", "Adversaries create new accounts to keep access.",
                    ("001", "Local Account", "Creating an account on a single system."),
                    ("002", "Domain Account", "Creating an account in the domain.")),
                NewTechnique("T1505", "Server Software Component", "Adversaries abuse extensible server software to persist.",
                    ("003", "Web Shell", "Placing a script on a web server that gives remote command access.")));

            // Sub ids are taken verbatim as strings and are never parsed or padded. T1055 uses 001
            // and 012; passing "12" instead of "012" would build /techniques/T1055/12/.
            AddTactic("TA0004", "Privilege Escalation", "The adversary is trying to gain higher-level permissions.",
                NewTechnique("T1548", "Abuse Elevation Control Mechanism", "Adversaries get around the mechanisms that control elevated privileges.",
                    ("001", "Setuid and Setgid", "Abusing setuid or setgid binaries to run as another user."),
                    ("002", "Bypass User Account Control", "Getting around Windows UAC to gain administrator rights."),
                    ("003", "Sudo and Sudo Caching", "Abusing sudo rules or cached sudo credentials.")),
                NewTechnique("T1134", "Access Token Manipulation", "Adversaries change access tokens to run under another security context.",
                    ("001", "Token Impersonation/Theft", "Duplicating another user's token to act as that user.")),
                NewTechnique("T1068", "Exploitation for Privilege Escalation", "Adversaries exploit software vulnerabilities to raise their privileges."),
                NewTechnique("T1055", "Process Injection", "Adversaries inject code into other processes to evade defenses and raise privileges.",
                    ("001", "Dynamic-link Library Injection", "Loading a malicious DLL into a running process."),
                    ("012", "Process Hollowing", "Replacing the code of a suspended process with malicious code.")));

            // Defense Evasion, Initial Access and Credential Access pass five techniques each, and
            // every other tactic passes four. AddTactic accepts any number because it stores the
            // params array it receives.
            AddTactic("TA0005", "Defense Evasion", "The adversary is trying to avoid being detected.",
                NewTechnique("T1140", "Deobfuscate/Decode Files or Information", "Adversaries decode or decrypt hidden payloads before use."),
                NewTechnique("T1562", "Impair Defenses", "Adversaries disable or weaken security tools and controls.",
                    ("001", "Disable or Modify Tools", "Stopping or reconfiguring antivirus and monitoring tools."),
                    ("004", "Disable or Modify System Firewall", "Changing firewall rules to allow traffic.")),
                NewTechnique("T1070", "Indicator Removal", "Adversaries delete or change traces of their activity.",
                    ("001", "Clear Windows Event Logs", "Clearing event logs to hide actions."),
                    ("004", "File Deletion", "Deleting files and tools left behind.")),
                NewTechnique("T1036", "Masquerading", "Adversaries make their files and actions look legitimate.",
                    ("005", "Match Legitimate Name or Location", "Naming or placing files like legitimate ones.")),
                NewTechnique("T1027", "Obfuscated Files or Information", "Adversaries make files or data hard to discover or analyse.",
                    ("002", "Software Packing", "Compressing or encrypting an executable to hide its code.")));

            // The sub-technique name "/etc/passwd and /etc/shadow" contains slashes, but only the
            // tuple's Id goes into the link. Names and descriptions may hold any text without
            // changing a path.
            AddTactic("TA0006", "Credential Access", "The adversary is trying to steal account names and passwords.",
                NewTechnique("T1110", "Brute Force", "Adversaries guess or crack passwords to get into accounts.",
                    ("001", "Password Guessing", "Trying common passwords against an account."),
                    ("002", "Password Cracking", "Recovering passwords from captured hashes."),
                    ("003", "Password Spraying", "Trying one password against many accounts."),
                    ("004", "Credential Stuffing", "Reusing credentials leaked from other breaches.")),
                NewTechnique("T1555", "Credentials from Password Stores", "Adversaries read credentials from places where passwords are stored.",
                    ("003", "Credentials from Web Browsers", "Reading passwords saved in web browsers.")),
                NewTechnique("T1056", "Input Capture", "Adversaries capture what users type or enter.",
                    ("001", "Keylogging", "Recording keystrokes to capture credentials.")),
                NewTechnique("T1003", "OS Credential Dumping", "Adversaries dump credentials from the operating system.",
                    ("001", "LSASS Memory", "Reading credentials from the memory of the LSASS process."),
                    ("008", "/etc/passwd and /etc/shadow", "Reading the Linux account and password hash files.")),
                NewTechnique("T1558", "Steal or Forge Kerberos Tickets", "Adversaries steal or forge Kerberos tickets to authenticate.",
                    ("001", "Golden Ticket", "Forging ticket-granting tickets with the KRBTGT hash."),
                    ("003", "Kerberoasting", "Requesting service tickets to crack service account passwords offline.")));

            // T1087 is the only technique here with sub-techniques. Its names "Local Account" and
            // "Domain Account" also appear under T1136, which causes no clash because
            // sub-technique names are not keys.
            AddTactic("TA0007", "Discovery", "The adversary is trying to figure out your environment.",
                NewTechnique("T1087", "Account Discovery", "Adversaries list the accounts of a system or domain.",
                    ("001", "Local Account", "Listing the local accounts of a system."),
                    ("002", "Domain Account", "Listing the accounts of the domain.")),
                NewTechnique("T1046", "Network Service Discovery", "Adversaries list the services running on remote hosts."),
                NewTechnique("T1057", "Process Discovery", "Adversaries list the processes running on a system."),
                NewTechnique("T1082", "System Information Discovery", "Adversaries collect details about the operating system and hardware."));

            // Techniques stay in the order they are passed and are not sorted by id: T1210 and
            // T1570 come before T1021 in this tactic's Techniques.
            AddTactic("TA0008", "Lateral Movement", "The adversary is trying to move through your environment.",
                NewTechnique("T1210", "Exploitation of Remote Services", "Adversaries exploit remote services to reach other systems."),
                NewTechnique("T1570", "Lateral Tool Transfer", "Adversaries copy tools between systems inside the network."),
                NewTechnique("T1021", "Remote Services", "Adversaries log in to remote services with valid accounts.",
                    ("001", "Remote Desktop Protocol", "Logging in to hosts over RDP."),
                    ("002", "SMB/Windows Admin Shares", "Using administrative shares to reach hosts."),
                    ("004", "SSH", "Logging in to hosts over SSH.")),
                NewTechnique("T1550", "Use Alternate Authentication Material", "Adversaries authenticate with hashes, tickets or tokens instead of passwords.",
                    ("002", "Pass the Hash", "Authenticating with a stolen password hash."),
                    ("003", "Pass the Ticket", "Authenticating with a stolen Kerberos ticket.")));

            // Techniques with and without sub-techniques may be mixed in any order within one
            // call. Each NewTechnique result is a complete Technique before AddTactic receives it.
            AddTactic("TA0009", "Collection", "The adversary is trying to gather data of interest to their goal.",
                NewTechnique("T1560", "Archive Collected Data", "Adversaries compress and encrypt collected data before taking it out.",
                    ("001", "Archive via Utility", "Archiving data with tools such as zip or 7-Zip.")),
                NewTechnique("T1005", "Data from Local System", "Adversaries search local file systems for data of interest."),
                NewTechnique("T1114", "Email Collection", "Adversaries collect e-mail from users' mailboxes.",
                    ("001", "Local Email Collection", "Reading mailbox files stored on the host."),
                    ("002", "Remote Email Collection", "Reading mail from the mail server.")),
                NewTechnique("T1113", "Screen Capture", "Adversaries take screenshots of the desktop."));

            // The name "Command and Control" is used both as this tactic's key and as its
            // TacticName. Editing the name here therefore also changes the key that lookups must
            // use.
            AddTactic("TA0011", "Command and Control", "The adversary is trying to communicate with compromised systems to control them.",
                NewTechnique("T1071", "Application Layer Protocol", "Adversaries hide command traffic in common application protocols.",
                    ("001", "Web Protocols", "Using HTTP or HTTPS for command traffic."),
                    ("004", "DNS", "Using DNS queries and answers for command traffic.")),
                NewTechnique("T1105", "Ingress Tool Transfer", "Adversaries bring tools or files into the compromised environment."),
                NewTechnique("T1572", "Protocol Tunneling", "Adversaries tunnel traffic inside another protocol."),
                NewTechnique("T1090", "Proxy", "Adversaries relay command traffic through intermediate systems.",
                    ("001", "Internal Proxy", "Relaying traffic through hosts inside the victim network."),
                    ("002", "External Proxy", "Relaying traffic through outside servers.")));

            // Descriptions land in differently named properties at each level: a tactic's goes to
            // TacticDescription, a technique's to TechniqueDescription and a sub-technique's to
            // Description. T1048's single tuple 003 gives a link ending in /techniques/T1048/003/.
            AddTactic("TA0010", "Exfiltration", "The adversary is trying to steal data.",
                NewTechnique("T1041", "Exfiltration Over C2 Channel", "Adversaries send stolen data over their command and control channel."),
                NewTechnique("T1048", "Exfiltration Over Alternative Protocol", "Adversaries send stolen data over a protocol other than the command channel.",
                    ("003", "Exfiltration Over Unencrypted Non-C2 Protocol", "Sending data in clear text, for example over FTP or HTTP.")),
                NewTechnique("T1567", "Exfiltration Over Web Service", "Adversaries upload stolen data to legitimate web services.",
                    ("002", "Exfiltration to Cloud Storage", "Uploading data to cloud storage providers.")),
                NewTechnique("T1029", "Scheduled Transfer", "Adversaries send data at set times to blend in with normal traffic."));

            // Impact is the last call. T1498 is its only technique with sub-techniques, and their
            // links end in /techniques/T1498/001/ and /techniques/T1498/002/.
            AddTactic("TA0040", "Impact", "The adversary is trying to manipulate, interrupt, or destroy your systems and data.",
                NewTechnique("T1485", "Data Destruction", "Adversaries destroy data and files to disrupt systems and services."),
                NewTechnique("T1486", "Data Encrypted for Impact", "Adversaries encrypt data to make it unavailable, as ransomware does."),
                NewTechnique("T1498", "Network Denial of Service", "Adversaries flood networks to make services unavailable.",
                    ("001", "Direct Network Flood", "Sending a high volume of traffic straight at the target."),
                    ("002", "Reflection Amplification", "Bouncing amplified traffic off third-party servers at the target.")),
                NewTechnique("T1490", "Inhibit System Recovery", "Adversaries delete backups and recovery features to prevent restoring systems."));
        }

        /// <summary>
        /// Adds the tactic under its name, so the dictionary keeps the matrix order.
        /// </summary>
        private void AddTactic(string id, string name, string description, params Technique[] techniques)
        {
            // Keyed by the display name, not the ATT&CK id, so a lookup needs the exact name text,
            // such as "Initial Access". The id is used only for TacticReferenceLink, and the
            // techniques array is stored as it was passed.
            Tactics.Add(name, new Tactic
            {
                TacticName = name,
                TacticDescription = description,
                TacticReferenceLink = $"{AttackSite}/tactics/{id}/",
                Techniques = techniques
            });
        }

        /// <summary>
        /// Static because it reads only AttackSite and its own arguments. The tuple's Id is the
        /// part after the dot of the ATT&amp;CK id. The parent id is reused for every sub-technique
        /// link, so a sub-technique cannot name a different parent.
        /// </summary>
        private static Technique NewTechnique(string id, string name, string description,
            params (string Id, string Name, string Description)[] subTechniques)
        {
            // SubTechniques is built eagerly with ToArray, so every link is fixed when the
            // technique is created. With no tuples, Select runs over an empty array and ToArray
            // returns an empty one.
            return new Technique
            {
                TechniqueName = name,
                TechniqueDescription = description,
                TechniqueReferenceLink = $"{AttackSite}/techniques/{id}/",
                SubTechniques = subTechniques.Select(sub => new SubTechnique
                {
                    SubTechniqueName = sub.Name,
                    Description = sub.Description,
                    SubTechniqueReferenceLink = $"{AttackSite}/techniques/{id}/{sub.Id}/"
                }).ToArray()
            };
        }
    }
}
