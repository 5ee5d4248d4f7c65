<%-- Stand-in for the task driver's C++ example-code template: one section a sub-template. --%>
<%-- TaskDlgHeader --%>
#pragma once
#include "<%= FileName %>DlgResource.h"

class <%= ClassName %>;

class <%= ClassName %>Dlg : public CDialog
{
public:
    <%= ClassName %>Dlg(<%= ClassName %>& owner);
    enum { IDD = IDD_<%= FileName %>_DIALOG };

private:
    <%= ClassName %>& m_owner;
};
<%-- TaskDlgResource --%>
#include "<%= FileName %>DlgResource.h"
#include "afxres.h"

IDD_<%= FileName %>_DIALOG DIALOGEX 0, 0, 200, 60
CAPTION "<%= ClassName %>"
FONT 8, "MS Shell Dlg"
BEGIN
    DEFPUSHBUTTON "Close", IDOK, 140, 40, 50, 14
END
<%-- TaskDlgResourceHeader --%>
#pragma once
#define IDD_<%= FileName %>_DIALOG 1000
<%-- TaskDlgSource --%>
#include "stdafx.h"
#include "<%= FileName %>.h"
#include "<%= FileName %>Dlg.h"

<%= ClassName %>Dlg::<%= ClassName %>Dlg(<%= ClassName %>& owner)
    : CDialog(IDD), m_owner(owner)
{
}
<%-- TaskHeader --%>
#pragma once
<%= HeaderFileInclude %>

// Uses the task's channels: <%= Channels %>
class <%= ClassName %>
{
public:
    <%= ClassName %>();
    void ShowDialog();

private:
    <%= TaskName %> m_task;
};
<%-- TaskSource --%>
#include "stdafx.h"
#include "<%= FileName %>.h"
#include "<%= FileName %>Dlg.h"

<%= ClassName %>::<%= ClassName %>()
    : m_task(<%= ConstructorArguments %>)
{
}

void <%= ClassName %>::ShowDialog()
{
    <%= ClassName %>Dlg dialog(*this);
    dialog.DoModal();
}
