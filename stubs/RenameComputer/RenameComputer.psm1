# Stand-in for Windows' Rename-Computer, which PowerShell on Linux lacks and whose domain this
# machine has no part of. It never renames this machine: it records the requested name in
# PendingComputerName.txt in the current folder, and refuses a name that Windows refuses.
function Rename-Computer {
    param([string]$NewName, [pscredential]$DomainCredential, [switch]$Force)

    if ($NewName -notmatch '^[A-Za-z0-9-]{1,63}$') {
        Write-Error "Skipping this computer because the new name '$NewName' is not valid."
        return
    }
    Set-Content -Path PendingComputerName.txt -Value $NewName
}
