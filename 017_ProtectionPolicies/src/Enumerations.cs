/*
 * Column and state enumerations for the policy lists. Some are cast to and from integer indexes,
 * so their member order matters.
 */
namespace ProtectionPolicies {
    /// <summary>
    /// Values are cast to int to index ComputerRow.fieldsOrderCriteria, so adding or reordering
    /// members needs a matching change there.
    /// </summary>
    public enum ComputersColumn {
        
        ComputerName,
        
        UpToDate,
        
        LastUpdate,
        
        SheduledAt,
    }
    
    public enum ComputerState {
        
        UpToDate,
        
        UpdatePending,
        
        InstallPending,
        
        Sheduled,
    }
    
    /// <summary>
    /// WhiteListProperty casts list view column and subitem indexes to this type, so the member
    /// order must follow the device list's columns. There, 3 is the vendor column and 4 the serials
    /// column.
    /// </summary>
    public enum DevicesColumn {
        
        Description,
        
        Category,
        
        ProductId,
        
        VendorId,
        
        Serials,
    }
    
    public enum DeviceChildColumn {
        
        UserName,
        
        ReadAccess,
        
        WriteAccess,
        
        Status,
    }
    
    public enum DeviceCheckedColumn {
        
        Description,
        
        DeviceCategory,
        
        ProductId,
        
        Serials,
        
        VendorId,
    }
    
    public enum FileTypeColumn {
        
        FileType,
        
        UsersDescription,
    }
    
    public enum UsersColumn {
        
        Description,
        
        AccessRead,
        
        AccessWrite,
    }
    
    internal enum TreeStateCheck {
        
        Unchecked,
        
        Mixed,
        
        Checked,
    }
}
